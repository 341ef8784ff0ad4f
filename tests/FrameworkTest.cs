/*
 * Checks shared services after a scene load: the saved sound setting, the message centre's
 * dispatch order, and the face table read from configuration.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using OFrameWork;
using UnityEngine;
using Xunit;

public class FrameworkTest : SceneTest
{
    [Fact]
    public void SoundToggleSilencesAndRestoresWhatPlaysAndIsSaved()
    {
        Load();
        Assert.Equal(new[] { "bg" }, AudioSource.Heard);
        // With sound off, the button sound of opening the guide is not heard. The choice is saved,
        // so after the reload even the background music stays silent until sound is turned back
        // on.
        Do("StartPanel.OnClickSound", "UIManager.ShowGuidePanel");
        Assert.Equal(new[] { "bg" }, AudioSource.Heard);
        Assert.Contains("StartPanel | on: SoundOff", Do("show"));

        Load();
        Do("UIManager.ShowGuidePanel");
        Assert.Empty(AudioSource.Heard);
        Do("StartPanel.OnClickSound", "UIManager.ShowGuidePanel");
        Assert.Equal(new[] { "bg", "button" }, AudioSource.Heard);
    }

    [Fact]
    public void MessageReachesItsListenersWithItsDataAndALateListenerWaits()
    {
        Load();
        NotificationDelegateCenter center = NotificationDelegateCenter.DefaultCenter;
        List<string> got = new List<string>();
        center.addEventListener("test", n =>
        {
            got.Add("first " + n.data["Level"]);
            // A listener added while a message is being dispatched is not called for that message,
            // only for the next one.
            center.addEventListener("test", late => got.Add("late"));
        });
        center.addEventListener("test", n => got.Add("second " + n.name));
        center.dispatchEvent("test", new Hashtable { { "Level", 7 } });
        Assert.Equal(new[] { "first 7", "second test" }, got);
        center.dispatchEvent("test", new Hashtable());
        Assert.Equal("late", got.Last());
    }

    [Fact]
    public void FaceTableLoadsEveryRowWithItsUnlockRule()
    {
        Load();
        List<FaceView> faces = FaceManager.Instance.ListFace;
        Assert.Equal(Enumerable.Range(1, 10), faces.Select(face => face.ID));
        // Seven faces start unlocked; indexes 7 to 9 carry the mode, level and gold rules.
        Assert.Equal(7, faces.Count(face => face.StartUnlock == 1));
        Assert.Equal(Mode.Medium, faces[7].ModeUnlock);
        Assert.Equal(4, faces[8].LevelUnlock);
        Assert.Equal(50, faces[9].GoldUnlock);
        Assert.All(faces, face => Assert.NotNull(face.SetB.Front));
        // A configuration file that does not exist decodes to null.
        Assert.Null(UtilityFile.DecodeByTextAsset("Configure/None"));
    }
}
