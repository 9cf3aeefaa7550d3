/*
 * Opens the device's mail client with a support message. The body is a localized template filled
 * with the player's device id, bundle version, device model and operating system, followed by a
 * second localized text.
 */
using UnityEngine;

public class SendMailButton : MonoBehaviour
{
    private void OnClick()
    {
        var os = SystemInfo.operatingSystem;
        var device = SystemInfo.deviceModel;
        var uid = DataModel.PlayerInfo.UID;
        var bundleVersion = BundleUtilities.BundleVersion;

        var subject = Localization.Get("EmailSubjectKey");
        var body = Localization.Get("EmailBodyKey1");
        // The template's placeholders 0 to 3 receive, in order, the uid, the bundle version, the
        // device model and the OS.
        body = string.Format(body, uid, bundleVersion, device, os);
        
        var furtherText = Localization.Get("EmailBodyKey2");
        
        var email = "support@gamestudio.example";
        
        SendMail(email, subject, body + furtherText);
    }
    
    // http://docs.unity3d.com/Documentation/ScriptReference/Application.OpenURL.html
    public static void SendMail(string email, string subject, string body)
    {
        var mailTo = "mailto:" + email + "?subject=" + WWW.EscapeURL(subject) + "&body=" + WWW.EscapeURL(body);
        // EscapeURL encodes spaces as '+', which mail clients would show literally in a mailto
        // link, so they become %20. A literal plus was already encoded as %2B, so it is
        // unaffected.
        mailTo = mailTo.Replace("+", "%20");
        // The analytics event is logged before the mail client opens.
        GameAnalyticsEvents.SendMail();
        Application.OpenURL(mailTo);
    }
}
