/// <summary>
/// The player's settings and the current round's score. Nothing loads or saves it.
/// </summary>
public class PlayerInfo
{
    public static PlayerInfo Instance { get; } = new PlayerInfo();

    public bool Sounds { get; set; } = true;
    public int GameDamage { get; set; } = 1;
    /// <summary>
    /// Shots per second.
    /// </summary>
    public float FireRate { get; set; } = 4f;
    public int Scores { get; set; }
    public int BlockCount { get; set; }
}
