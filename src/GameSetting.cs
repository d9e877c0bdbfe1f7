/// <summary>
/// Groups three public static float settings as shared game values.
/// </summary>
public class GameSetting
{
    public static float scorePerSecond = 50;
    public static float timePerStage = 20;
    public static float ratioCoin = 0.6f;
}
