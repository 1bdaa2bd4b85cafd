namespace FunRaceCommons
{
    /// <summary>
    /// Three per mode, in the order shown: runner 0–2, roper 3–5, driver 6–8; SuperRacer is 9.
    /// </summary>
    public enum ECharacterType
    {
        //runner
        DummyRunner,
        AwarageRunner,
        SuperRunner,
        //roper
        DummyRoper,
        AvarageRoper,
        SuperRoper,
        //driver
        DummyDriver,
        AvarageDriver,
        SuperDriver,

        SuperRacer
    }
}
