/*
 * Loads the race that is running now and then marks any bet the player already has on it. Start
 * first calls Init on every animal. It then fetches the race into record, and only after that
 * succeeds does it ask for the player's bet, because that request sends record.result_time. When
 * either request fails, the server's text goes to manager.ErrorPopup and nothing else changes.
 */
using UnityEngine;

/// <summary>
/// Loads the running race into record and shows a bet already placed on it.
/// </summary>
public class RacingPlayManager : MonoBehaviour
{
    public RacingManager manager;
    public CharacterBetting[] m_animals;

    public RacingRecordInfo record;

    void Start()
    {
        for (int i = 0; i < m_animals.Length; i++)
        {
            m_animals[i].Init();
        }

        WebProtocolManager.Instance.GetRacingIngGame((success, text) => {
            if (success)
            {
                record = SERVERDATA.RacingRecord.DeserealizeOne(text);

                CheckAlreadyBatting();
            }
            else
            {
                manager.ErrorPopup(text);
            }
        });
    }

    private void CheckAlreadyBatting()
    {
        // The bet counts only when its game_id equals record.result_time, so a bet left over from
        // an earlier race is ignored.
        WebProtocolManager.Instance.RacingBattingInfo((success, text) => {
            if (success)
            {
                SimpleJSON.JSONNode node = SimpleJSON.JSON.Parse(text);
                // -100 means no bet on this race.
                if (node["id"].AsInt != -100 && node["game_id"].AsLong == record.result_time)
                {
                    // batting_result holds the order of the animal that was bet on. In the Racing
                    // scene the orders are 0 to 2, so a result of 1 marks Animal1 with the stake
                    // and sets betFinish.
                    int order = node["batting_result"].AsInt;
                    for (int i = 0; i < m_animals.Length; i++)
                    {
                        if (m_animals[i].order == order)
                        {
                            m_animals[i].BettingComplete(node["batting_money"].AsInt);
                            m_animals[i].betFinish = true;
                        }
                    }
                }
            }
            else
            {
                manager.ErrorPopup(text);
            }
        }, record.result_time);
    }
}
