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
                case SkillIdData.SpeedBonus:
                    return CharacterCommons.CharacterSkills.SpeedBonus;

                case SkillIdData.DoubleJump:
                    return CharacterCommons.CharacterSkills.DoubleJump;

                case SkillIdData.TripleJump:
                    return CharacterCommons.CharacterSkills.TripleJump;

                case SkillIdData.RopeApprentice:
                    return CharacterCommons.CharacterSkills.RopeApprentice;

                case SkillIdData.RopeJourneyman:
                    return CharacterCommons.CharacterSkills.RopeJourneyman;

                case SkillIdData.RopeMaster:
                    return CharacterCommons.CharacterSkills.RopeMaster;

                case SkillIdData.Driver:
                    return CharacterCommons.CharacterSkills.Driver;

                case SkillIdData.Racer:
                    return CharacterCommons.CharacterSkills.Racer;

                case SkillIdData.MasterPilot:
                    return CharacterCommons.CharacterSkills.MasterPilot;

                case SkillIdData.ShoeCollector:
                    return CharacterCommons.CharacterSkills.ShoeCollector;

                case SkillIdData.HookCollector:
                    return CharacterCommons.CharacterSkills.HookCollector;

                case SkillIdData.WheelCollector:
                    return CharacterCommons.CharacterSkills.WheelCollector;

                case SkillIdData.RopeSpeedBonus:
                    return CharacterCommons.CharacterSkills.RopeSpeedBonus;

                case SkillIdData.CarSpeedBonus:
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
