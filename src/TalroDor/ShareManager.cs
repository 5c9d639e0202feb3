/// <summary>
/// Enums for share targets, share button states and a settings tab.
/// </summary>
public enum ShareType : int { Native = 0, Facebook, Twitter, Whatsapp }

public enum ButtonShareState : int { isClosed = 0, isIcon, isShareWindows }

namespace TalroDor
{
    public enum VSTab : int { Welcome = 0, ShareSettings }
}
