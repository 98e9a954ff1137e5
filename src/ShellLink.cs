using System;
using System.IO;
using System.Text;

namespace FMClient
{
  /// <summary>
  /// Windows のショートカット (.lnk) を Shell Link Binary File Format ([MS-SHLLINK]) で書き出します。
  /// COM を使わないので、Mono でも保存できます。
  /// </summary>
  public class ShellLink : IDisposable
  {
    /// <summary>
    /// 表示モード (ShowCommand)
    /// </summary>
    public enum ShellLinkDisplayMode : int
    {
      Normal = 1
    }

    public string Description = "";
    public string TargetPath = "";
    public string Arguments = "";
    public string WorkingDirectory = "";
    public ShellLinkDisplayMode DisplayMode = ShellLinkDisplayMode.Normal;

    /// <summary>
    /// Save で書き出したファイル
    /// </summary>
    public string CurrentFile;

    public void Save(string linkFile)
    {
      byte[] LocalBasePath = Encoding.Default.GetBytes(TargetPath + "\0");

      using (BinaryWriter w = new BinaryWriter(File.Create(linkFile)))
      {
	// ShellLinkHeader: HasLinkInfo | HasName | HasWorkingDir | HasArguments | IsUnicode
	w.Write(0x4C);
	w.Write(new Guid("00021401-0000-0000-C000-000000000046").ToByteArray());
	w.Write(0x02 | 0x04 | 0x10 | 0x20 | 0x80);
	w.Write(new byte[36]);				// FileAttributes, 時刻, FileSize, IconIndex
	w.Write((int)DisplayMode);
	w.Write(new byte[12]);				// HotKey, Reserved

	// LinkInfo: VolumeID (固定ドライブ、ラベルなし), LocalBasePath, 空の CommonPathSuffix
	w.Write(0x1C + 0x11 + LocalBasePath.Length + 1);
	w.Write(0x1C);
	w.Write(1);					// VolumeIDAndLocalBasePath
	w.Write(0x1C);
	w.Write(0x1C + 0x11);
	w.Write(0);
	w.Write(0x1C + 0x11 + LocalBasePath.Length);
	w.Write(0x11);
	w.Write(3);					// DRIVE_FIXED
	w.Write(0);
	w.Write(0x10);
	w.Write((byte)0);
	w.Write(LocalBasePath);
	w.Write((byte)0);

	// StringData
	foreach (string s in new string[]{Description, WorkingDirectory, Arguments})
	{
	  w.Write((ushort)s.Length);
	  w.Write(Encoding.Unicode.GetBytes(s));
	}

	w.Write(0);					// TerminalBlock
      }

      CurrentFile = linkFile;
    }

    public void Dispose()
    {
    }
  }
}
