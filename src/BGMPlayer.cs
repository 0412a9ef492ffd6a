/*
 * Keeps one music object alive across scene loads: Awake makes the first instance the static
 * player and destroys later copies, and Start calls startMusic after one second, which plays the
 * attached AudioSource only if the flag is set and it is not already playing.
 */
using UnityEngine;

public class BGMPlayer : MonoBehaviour {
    public static BGMPlayer player;

    public bool isMusicOn{ get { return CFG.isEnableSFX; } }

    void Awake(){
        if(player == null) {
            DontDestroyOnLoad(gameObject);
            player = this;
        }else if(player != this) {
            Destroy(gameObject);
        }
    }

    void Start (){
        Invoke("startMusic",1);
    }

    public void startMusic(){
        if( isMusicOn && !GetComponent<AudioSource> ().isPlaying){
            GetComponent<AudioSource> ().Play ();
        }
    }

    public void stopMusic(){
        if(GetComponent<AudioSource> ().isPlaying){
            GetComponent<AudioSource> ().Stop();
        }
    }

    public void kill(){
        Destroy(gameObject);
    }
}
