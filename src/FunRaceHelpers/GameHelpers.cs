using UnityEngine;
using FunRaceCommons;
using CharacterCommons = FunRaceCommons.CharacterCommons;

namespace FunRaceHelpers
{
    public static class CharacterHelpers
    {
        /// <summary>
        /// Maps the server's skill codes 1 to 14; any other value, including 0, returns
        /// CharacterSkills.Count.
        /// </summary>
        public static CharacterCommons.CharacterSkills MapToCharacterSkillEnum(int serverValue)
        {
            switch (serverValue)
            {
                case 1:
                    return CharacterCommons.CharacterSkills.SpeedBonus;

                case 2:
                    return CharacterCommons.CharacterSkills.DoubleJump;

                case 3:
                    return CharacterCommons.CharacterSkills.TripleJump;

                case 4:
                    return CharacterCommons.CharacterSkills.RopeApprentice;

                case 5:
                    return CharacterCommons.CharacterSkills.RopeJourneyman;

                case 6:
                    return CharacterCommons.CharacterSkills.RopeMaster;

                case 7:
                    return CharacterCommons.CharacterSkills.Driver;

                case 8:
                    return CharacterCommons.CharacterSkills.Racer;

                case 9:
                    return CharacterCommons.CharacterSkills.MasterPilot;

                case 10:
                    return CharacterCommons.CharacterSkills.ShoeCollector;

                case 11:
                    return CharacterCommons.CharacterSkills.HookCollector;

                case 12:
                    return CharacterCommons.CharacterSkills.WheelCollector;

                case 13:
                    return CharacterCommons.CharacterSkills.RopeSpeedBonus;

                case 14:
                    return CharacterCommons.CharacterSkills.CarSpeedBonus;

                default:
                    break;
            }

            return CharacterCommons.CharacterSkills.Count;
        }
    }

    public static class SystemHelpers
    {
        public static int GetDeviceType()
        {
            if (Application.platform == RuntimePlatform.Android)
                return (int)Commons.DeviceTypeEnum.Android;

            if (Application.platform == RuntimePlatform.IPhonePlayer)
                return (int)Commons.DeviceTypeEnum.Apple;

            // Every other platform, the editor included, reports Undefined.
            return (int)Commons.DeviceTypeEnum.Undefined;
        }

        /// <summary>
        /// Dots are dropped and the digits padded or cut to exactly three: "1.2" gives 120, "3.1"
        /// gives 310, "2.10.5" gives 210.
        /// </summary>
        public static int GetAppVersion()
        {
            int FIX_LENGTH = 3;
            string inStr = Application.version;

            string outStr = inStr.Replace(".", string.Empty);
            if (outStr.Length < FIX_LENGTH)
            {
                int fixVal = FIX_LENGTH - outStr.Length;
                for (int i = 0; i < fixVal; i++)
                {
                    outStr += "0";
                }
            }
            else if (outStr.Length > FIX_LENGTH)
            {
                int fixVal = outStr.Length - FIX_LENGTH;
                outStr = outStr.Substring(0, outStr.Length - fixVal);
            }

            // Convert.ToInt32 throws FormatException if the version holds letters, such as a
            // suffix.
            int outInt = System.Convert.ToInt32(outStr);

            return outInt;
        }

        /// <summary>
        /// Same three-digit rule as GetAppVersion, so a version string from elsewhere compares
        /// directly with the running app's number.
        /// </summary>
        public static int GetFixedAppVersion(string version)
        {
            int FIX_LENGTH = 3;
            string inStr = version;

            string outStr = inStr.Replace(".", string.Empty);
            if (outStr.Length < FIX_LENGTH)
            {
                int fixVal = FIX_LENGTH - outStr.Length;
                for (int i = 0; i < fixVal; i++)
                {
                    outStr += "0";
                }
            }
            else if (outStr.Length > FIX_LENGTH)
            {
                int fixVal = outStr.Length - FIX_LENGTH;
                outStr = outStr.Substring(0, outStr.Length - fixVal);
            }

            int outInt = System.Convert.ToInt32(outStr);

            return outInt;
        }
    }
}
