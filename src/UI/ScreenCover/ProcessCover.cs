/*
 * Shows a blocking wait message whose trailing dots cycle once per second, and disables back
 * navigation for as long as it is visible.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UI.ScreenCover
{
    public class ProcessCover : MonoBehaviour
    {
        [SerializeField]
        private Text messageText;
        private const string DEFAULT_MESSAGE = "Please wait a second";
        private const string Dynamic_Message = "DynamicMessage";
        private int dotCount = 0;

        public void EnableProcessCover(bool isEnable)
        {
            gameObject.SetActive(isEnable);
            if (isEnable)
            {
                dotCount = 0;
                // dotCount restarts at zero and the first update comes after one second, so the
                // text stays as it was for that first second.
                InvokeRepeating(Dynamic_Message, 1f, 1f);
            }
            else
            {
                CancelInvoke(Dynamic_Message);
            }
            // Back navigation is turned off when the cover is shown and on again when it is
            // hidden.
            ApplicationHandler.IsAllowBack = !isEnable;
        }

        private void DynamicMessage()
        {
            string message = string.Empty;
            switch (dotCount)
            {
                default:
                case 0:
                    break;
                case 1:
                    message = ".";
                    break;
                case 2:
                    message = "..";
                    break;
                case 3:
                    message = "...";
                    break;
            }
            messageText.text = DEFAULT_MESSAGE + message;
            // The counter wraps modulo 4: the plain message, then one, two and three dots, then
            // back to the plain message.
            dotCount = (dotCount + 1) % 4;
        }
    }
}
