/// <summary>
/// Sound names, each valued by its clip's index in SoundManager's BGM and SE arrays.
/// </summary>
public static class Define
{
    public enum eBGM
    {
        Title = 0,
        StageSelect = 1,
        MainGame = 2,
    }

    public enum eSE
    {
        decided = 0,
        FANFARE_01 = 2,
    }
}
