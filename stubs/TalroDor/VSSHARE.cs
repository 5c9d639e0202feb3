// Stand-in for the TalroDor sharing asset (not the asset): there is no renderer, so a screenshot is
// only recorded, and the share button opens once one was taken.
using UnityEngine;

namespace TalroDor.SharingSystem
{
    /// <summary>The component on the scene's "VSSHARE" object.</summary>
    public class VSSHARE : MonoBehaviour
    {
        public bool screenshotTaken, shareButtonOpen;

        static VSSHARE Scene => GameObject.Find("VSSHARE").GetComponent<VSSHARE>();

        public static void DOTakeScreenShot() => Scene.screenshotTaken = true;

        public static bool DOOpenScreenshotButton() => Scene.shareButtonOpen = Scene.screenshotTaken;
    }
}
