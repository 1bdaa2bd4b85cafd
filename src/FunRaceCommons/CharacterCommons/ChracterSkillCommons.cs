/*
 * Holds one shared, writable static integer, starting at zero.
 */
namespace FunRaceCommons.CharacterCommons
{
    public static class ChracterSkillCommons
    {
        public static int ERROR_PRONE_MASTERY_VALUE = 0;
    }
}
