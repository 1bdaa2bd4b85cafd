using UnityEngine;

namespace FunRaceCommons
{
    public static class ButtonCommons
    {

        /// <summary>
        /// ExitButton is 0; the three control buttons take 1 to 3.
        /// </summary>
        public enum ButtonType
        {
            ExitButton,

            Control1Button,
            Control2Button,
            Control3Button
        }
    }
}
