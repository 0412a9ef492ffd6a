using UnityEngine;
using System.Collections;

/// <summary>
/// SE재생용 컴포넌트.
/// UnityResources폴더 내의 sound폴더아래에 있는 clip들 중
/// clips에 등록된 것만 배열 맨 아래쪽부터 번호를 붙여 사용한다.
/// 
/// isSoundOn으로 SE의 재생 ON/OFF 설정.
/// </summary>

public class SEPlayer : MonoBehaviour
{
	public const int CLOCK = 0;
	public const int BUTTON = 1;
	public const int POPUP = 2;
	public const int SLIP = 3;
	public const int MESSAGE = 4;
	public const int ICON_SCROLL = 5;
	public const int LADDER_SNAP = 6;
	
	public const int BETTING = 7;
	public const int WIN = 8;
	public const int LOSE = 9;
	
	public const int NUMBER_CLICK = 10;
	public const int NUMBER_ADD = 11;
	public const int NUMBER_DELETE = 12;
	public const int RESULT_SHOW = 13;
	
	public const int RENEW = 14;

	public AudioClip[] clips;
	public AudioSource source;
	
	public int currentRecords;
	
	/// <summary>
	/// 재생된 시점을 기록해둔다.
	/// 너무 짧은 시간에 너무 많이 재생되는 소리엔 SE재생을 제한하기 위해 만듬.
	/// audioOutRecords에 기록해둔 재생시점과 overSoundThreshold를 이용해 필요없어진 기록은 삭제한다.
	/// 그 다음 재생되는 SE의 갯수가 overSoundLimit을 넘어서지 않으면 그때 재생.(PlayOneSHot)
	/// ex ) observed = {i:8, t:4.498}, {i:7,t:3.34}, {i:6, t:4.125}, {i:8, t:4.462}, {i:8, t:4.214}
	/// </summary>
	public int overSoundLimit = 5;
	/// <summary>
	/// 재생기록 삭제한계 수치. 이 수치보다 지난 시간이면 재생시점 기록은 삭제함.
	/// </summary>
	public float overSoundThreshold = 0.25f;
	private ArrayList audioOutRecords = new ArrayList();


	/// <summary>
	/// SE재생 ON/OFF 설정용.
	/// </summary>
	public bool isSoundOn
	{
		get{
			return CFG.isEnableSFX;
		}
	}

	/// <summary>
	/// Copies the record count into a public field each frame. Anything written to currentRecords
	/// elsewhere is overwritten on the next frame.
	/// </summary>
	private void Update()
	{
		currentRecords = audioOutRecords.Count;
	}

	/// <summary>
	/// SE 재생 Method.
	/// SetSE등의 Flag에 따라 적절한 인수를 넣으면 거기에 해당하는 SE 재생
	/// </summary>
	/// <param name="sound">SE.</param>
	public void play(int sound)
	{
		if (!isSoundOn)	return;
		
		if(sound >= 0 && sound < clips.Length)
		{
			// Unscaled real time, so changing Time.timeScale does not stretch the window.
			float now = Time.realtimeSinceStartup;	//now = 지금 재생하려는 소리 재생시도시각.
			int sameSoundInThreshold = 0;			//sameSoundInThreshold = 이전에 재생된 것 중에 허용치를 넘지않은 것에서 동일소리 갯수.
			
			// Records are pruned only here, when a valid sound is played with sound on. The loop
			// runs backwards so RemoveAt does not shift entries not yet visited.
			if(audioOutRecords.Count > 0)
			{
				//이전 기록 중 overSoundThreshold를 넘는 것들은 삭제한다.
				for(int i = audioOutRecords.Count-1; i>=0; i--)
				{
					audioOutRecord record = (audioOutRecord) audioOutRecords[i];
					
					if(now - record.playedAt > overSoundThreshold)
					{
						audioOutRecords.RemoveAt(i);
					}
					else if(record.clipNumber == sound)
					{
						sameSoundInThreshold++;
					}
				}
			}
			
			//이전에 재생된 목록에 재생하려던 소리가 없으면 재생, 재생기록에 추가. (음원갯수 제한이 넘지 않으면)
			if(sameSoundInThreshold <= overSoundLimit)
			{
				// The limit is inclusive. With overSoundLimit 5 and overSoundThreshold 0.25, six
				// plays of one clip within 0.25 s all sound and the seventh is dropped. Dropped
				// plays are not recorded.
				source.PlayOneShot(clips[sound]);
				audioOutRecords.Add(new audioOutRecord(sound, now));
			}
		}
	}

	// SE 재생 제한용 (audioOutRecords. audioOutRecord[] 같은 것도 가능)
	private class audioOutRecord
	{
		public int clipNumber;
		public float playedAt;
		
		public audioOutRecord(int clipnum, float playedat)
		{
			clipNumber = clipnum;
			playedAt = playedat;
		}
	}
}
