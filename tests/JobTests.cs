/*
 * Each test gets a fresh temp folder as its working directory, with FILEMEDIA_DRIVES pointing at a
 * drives subfolder and an encrypted ID of media.img. The tests then drive the form through its
 * private fields, clicking buttons and checking the message boxes, the ini, the per-letter drive
 * files and the saved shortcut. Run records and closes the boxes while a test acts. Start instead
 * runs the built assembly under mono with a command-line argument.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using FMClient;
using Xunit;

// Each test changes the process's working folder.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The jobs, through the form as main opens it and the program as a user starts it, in a fresh
// working folder, with the stand-ins of stubs/ and FILEMEDIA_DRIVES in that folder.
public class JobTests : IDisposable
{
    readonly string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
    readonly string drives, media, ini, id;

    public JobTests()
    {
        drives = Path.Combine(dir, "drives");
        media = Path.Combine(dir, "media.img");
        ini = Path.Combine(dir, "FMClient.ini");
        Directory.CreateDirectory(dir);
        File.WriteAllText(media, "media");
        Directory.SetCurrentDirectory(dir);
        Environment.SetEnvironmentVariable("FILEMEDIA_DRIVES", drives);
        // The ID is media.img's full path encrypted with the form's own key, so the form can
        // resolve it back to that file.
        id = Crypt(media);
    }

    public void Dispose()
    {
        // The folder is still the current directory, so the process leaves it before deleting it.
        Directory.SetCurrentDirectory(Path.GetTempPath());
        Directory.Delete(dir, true);
    }

    static string Crypt(string path)
    {
        // CryptKey is a private static field, read by reflection so the tests build IDs the same
        // way the form does.
        string key = (string)typeof(FMClientF1).GetField("CryptKey", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        return new comCrypt().EncryptString(path, key);
    }

    static T Get<T>(object o, string name)
    {
        // GetField returns null for a wrong name, so a misspelt control name ends in a
        // NullReferenceException here.
        return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
    }

    // Opens the form, runs act on it and returns the text of each message box it showed, closing them.
    static List<string> Run(Action<FMClientF1> act)
    {
        List<string> boxes = new List<string>();
        FMClientF1 form = new FMClientF1();
        Timer timer = new Timer { Interval = 100 };
        // The timer ticks on the UI thread, and a modal box pumps messages, so this runs while act
        // is blocked in a box. Each tick records and closes at most one form other than the main
        // one.
        timer.Tick += (s, e) =>
        {
            foreach (Form f in Application.OpenForms)
                if (f != form)
                {
                    boxes.Add(Get<string>(f, "msgbox_text"));
                    f.Close();
                    break;
                }
        };
        form.Show();
        timer.Start();
        act(form);
        // Disposing the timer before closing the form stops any later tick from reading a closed
        // or disposed form.
        timer.Dispose();
        form.Close();
        return boxes;
    }

    static void Click(FMClientF1 form, string button)
    {
        Get<Button>(form, button).PerformClick();
    }

    static void Mount(FMClientF1 form, string id)
    {
        Get<TextBox>(form, "txtFileMediaID").Text = id;
        Click(form, "cmdCheck");
        // cmdCreate is enabled only after a successful check, so the click order matters.
        Click(form, "cmdCreate");
    }

    string Drive(string letter)
    {
        // Each mounted letter shows up as a file of that name under the drives folder, holding the
        // media content. It is null when the letter is unmounted.
        FileInfo link = new FileInfo(Path.Combine(drives, letter));
        return link.Exists ? File.ReadAllText(link.FullName) : null;
    }

    [Fact]
    public void Open_ShowsSavedIdAndDrive_OrEmptyAndFirstLetter()
    {
        File.WriteAllText(ini, "[SYSTEM]\r\nFileMediaID=" + id + "\r\nFileMediaDrive=X:\r\n");
        Run(form =>
        {
            Assert.Equal(id, Get<TextBox>(form, "txtFileMediaID").Text);
            Assert.Equal("X:", Get<ComboBox>(form, "cmbDrive").SelectedItem);
        });

        // With no ini, the ID is empty and the first letter, C:, is selected.
        File.Delete(ini);
        Run(form =>
        {
            Assert.Equal("", Get<TextBox>(form, "txtFileMediaID").Text);
            Assert.Equal("C:", Get<ComboBox>(form, "cmbDrive").SelectedItem);
        });
    }

    [Theory]
    [InlineData("media.img", "FileMediaは正常です。", true)]
    [InlineData("not an id", "FileMediaIDが間違っているか", false)]
    [InlineData("missing.img", "FileMediaが見つかりません。", false)]
    public void Check_EnablesCreateOnlyForAnIdOfAnExistingFile(string file, string box, bool enabled)
    {
        // Names ending in .img become IDs of paths in the test folder, and missing.img does not
        // exist. The other name is passed unencrypted.
        string checkedId = file.EndsWith(".img") ? Crypt(Path.Combine(dir, file)) : file;
        List<string> boxes = Run(form =>
        {
            Get<TextBox>(form, "txtFileMediaID").Text = checkedId;
            Click(form, "cmdCheck");
            Assert.Equal(enabled, Get<Button>(form, "cmdCreate").Enabled);
        });
        Assert.StartsWith(box, Assert.Single(boxes));
    }

    [Fact]
    public void Create_MountsAndSaves_OrOnAMountedLetterFailsAndLeavesTheIni()
    {
        List<string> boxes = Run(form =>
        {
            Get<ComboBox>(form, "cmbDrive").SelectedItem = "X:";
            Mount(form, id);
        });
        // boxes[0] is the check's box, so the create result is second.
        Assert.Equal("FileMediaドライブを作成しました。アプリケーションを終了してください。", boxes[1]);
        Assert.Equal("media", Drive("X:"));
        string saved = File.ReadAllText(ini);
        Assert.Contains("FileMediaID=" + id, saved);
        Assert.Contains("FileMediaDrive=X:", saved);

        // The reopened form selects X: from the ini, and X: is already mounted, so create fails.
        boxes = Run(form =>
        {
            Mount(form, id);
            Assert.False(Get<Button>(form, "cmdCreate").Enabled);
        });
        Assert.StartsWith("ドライブの作成ができません。", boxes[1]);
        Assert.Equal(saved, File.ReadAllText(ini));
    }

    [Fact]
    public void Release_UnmountsTheSelectedLetter()
    {
        Run(form =>
        {
            Mount(form, id);
            Assert.Equal("media", Drive("C:"));
            Click(form, "cmdDelete");
        });
        Assert.Null(Drive("C:"));
    }

    [Fact]
    public void StartWithWindows_SavesTheShortcut()
    {
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        Run(form => Click(form, "cmdStartup"));
        Assert.Equal("FileMedia自動起動.lnkを作成しました。", output.ToString().Trim());

        // Code page 28591 maps each byte to one char, so binary content can be compared as
        // strings.
        Encoding bytes = Encoding.GetEncoding(28591);
        string lnk = bytes.GetString(File.ReadAllBytes(Path.Combine(dir, "FileMedia自動起動.lnk")));
        // These are the header size 0x4C as an int, then the link class GUID bytes, as
        // ShellLink.Save writes them.
        Assert.StartsWith("L\0\0\0\x01\x14\x02\0\0\0\0\0\xC0\0\0\0\0\0\0\x46", lnk, StringComparison.Ordinal);
        Assert.Contains(dir + "\\FMClient.exe\0", lnk, StringComparison.Ordinal);
        // StringData is a ushort char count followed by UTF-16 text. '\n' is 10, the length of
        // "/PROC_AUTO".
        Assert.Contains(bytes.GetString(Encoding.Unicode.GetBytes("\n/PROC_AUTO")), lnk, StringComparison.Ordinal);
        Assert.Contains(bytes.GetString(Encoding.Unicode.GetBytes((char)dir.Length + dir)), lnk, StringComparison.Ordinal);
    }

    [Fact]
    public void Quit_ClosesTheForm()
    {
        Run(form =>
        {
            Click(form, "cmdEnd");
            Assert.True(form.IsDisposed);
        });
    }

    static void Start(string argument)
    {
        Process p = Process.Start(new ProcessStartInfo("mono", "\"" + typeof(FMClientF1).Assembly.Location + "\" " + argument) { UseShellExecute = false });
        // This waits at most 60000 ms and fails if the program is still running.
        Assert.True(p.WaitForExit(60000));
    }

    [Fact]
    public void ProcAuto_RemountsTheSavedDrive_AnyOtherArgumentDoesNothing()
    {
        // Mounting then releasing leaves a saved ini but no mounted C:, so a later mount can only
        // come from /PROC_AUTO.
        Run(form =>
        {
            Mount(form, id);
            Click(form, "cmdDelete");
        });
        string saved = File.ReadAllText(ini);

        Start("/OTHER");
        Assert.Null(Drive("C:"));

        Start("/PROC_AUTO");
        Assert.Equal("media", Drive("C:"));
        Assert.Equal(saved, File.ReadAllText(ini));
    }
}
