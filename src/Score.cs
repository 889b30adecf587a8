/// <summary>
/// One leaderboard entry, with the field names of the score service's JSON.
/// </summary>
[System.Serializable]
public class Score
{
    public string player_name;
    public int score;
    public string timestamp;
}
