/// <summary>
/// AI levels as the behaviour builders number them: -1 is the tutorial bot, 0 to 5 the levels.
/// </summary>
public enum BotLevel
{
    TutorialAI = -1,
    Noob,
    Normal,
    Hard,
    ExtremeHard,
    Pro,
    GodBot
}
