/*
 * Windows form that turns an encrypted FileMediaID into a mounted drive letter. On load it
 * restores the last ID and drive from FMClient.ini in the current directory. It offers only drive
 * letters not already in use, keeping the saved one. Check must come first: it decrypts the ID to
 * a file path and enables Create only when that file exists. Create mounts the file on the chosen
 * letter and writes the ID and letter back to the INI; Delete unmounts the selected letter, and
 * the startup button adds a shortcut that reruns the program with /PROC_AUTO.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;


namespace FMClient
{
  public class FMClientF1 : System.Windows.Forms.Form
  {
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Button cmdCheck;
    private System.Windows.Forms.TextBox txtFileMediaID;
    private System.Windows.Forms.ComboBox cmbDrive;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.Button cmdCreate;
    private System.Windows.Forms.Button cmdEnd;
    private System.Windows.Forms.GroupBox groupBox1;
    private System.Windows.Forms.Button cmdDelete;
    private System.Windows.Forms.Button cmdStartup;
    private System.Windows.Forms.PictureBox pictureBox1;
    /// <summary>
    /// 必要なデザイナ変数です。
    /// </summary>
    private System.ComponentModel.Container components = null;

    //暗号キー
    private const string CryptKey = "CRYPT_KEY_PLACEHOLDER";

    //使用クラス
    private FMClient.comCrypt Crypt = new FMClient.comCrypt();
    private FMClient.comFileMedia FileMedia = new FMClient.comFileMedia();
    private FMClient.comWindowsAPI WinAPI = new FMClient.comWindowsAPI();

    /// <summary>
    /// Candidate drive letters for the mount; FMClientF1_Load removes from the combo box the ones
    /// already present on the machine.
    /// </summary>
    private string[] DRIVES = new string[]{"C:", "D:", "E:", "F:", "G:",
				      "H:", "I:", "J:", "K:", "L:",
				      "N:", "M:", "O:", "P:", "Q:",
				      "R:", "S:", "T:", "U:", "V:",
				      "W:", "X:", "Y:", "Z:"};


    public FMClientF1()
    {
      //
      // Windows フォーム デザイナ サポートに必要です。
      //
      InitializeComponent();
    }

    /// <summary>
    /// 使用されているリソースに後処理を実行します。
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      if( disposing )
      {
	if (components != null) 
	{
	  components.Dispose();
	}
      }
      base.Dispose( disposing );
    }

    #region Windows フォーム デザイナで生成されたコード
    /// <summary>
    /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
    /// コード エディタで変更しないでください。
    /// </summary>
    private void InitializeComponent()
    {
      System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FMClientF1));
      this.txtFileMediaID = new System.Windows.Forms.TextBox();
      this.label1 = new System.Windows.Forms.Label();
      this.cmdCheck = new System.Windows.Forms.Button();
      this.cmbDrive = new System.Windows.Forms.ComboBox();
      this.label2 = new System.Windows.Forms.Label();
      this.cmdCreate = new System.Windows.Forms.Button();
      this.cmdEnd = new System.Windows.Forms.Button();
      this.groupBox1 = new System.Windows.Forms.GroupBox();
      this.cmdDelete = new System.Windows.Forms.Button();
      this.cmdStartup = new System.Windows.Forms.Button();
      this.pictureBox1 = new System.Windows.Forms.PictureBox();
      this.SuspendLayout();
      // 
      // txtFileMediaID
      // 
      this.txtFileMediaID.Location = new System.Drawing.Point(112, 10);
      this.txtFileMediaID.Name = "txtFileMediaID";
      this.txtFileMediaID.Size = new System.Drawing.Size(238, 19);
      this.txtFileMediaID.TabIndex = 0;
      this.txtFileMediaID.Text = "";
      // 
      // label1
      // 
      this.label1.Location = new System.Drawing.Point(41, 13);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(65, 13);
      this.label1.TabIndex = 1;
      this.label1.Text = "FileMediaID";
      // 
      // cmdCheck
      // 
      this.cmdCheck.Location = new System.Drawing.Point(362, 9);
      this.cmdCheck.Name = "cmdCheck";
      this.cmdCheck.Size = new System.Drawing.Size(72, 23);
      this.cmdCheck.TabIndex = 2;
      this.cmdCheck.Text = "チェック";
      this.cmdCheck.Click += new System.EventHandler(this.cmdCheck_Click);
      // 
      // cmbDrive
      // 
      this.cmbDrive.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cmbDrive.Location = new System.Drawing.Point(112, 35);
      this.cmbDrive.Name = "cmbDrive";
      this.cmbDrive.Size = new System.Drawing.Size(46, 20);
      this.cmbDrive.TabIndex = 3;
      // 
      // label2
      // 
      this.label2.Location = new System.Drawing.Point(19, 38);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(93, 13);
      this.label2.TabIndex = 4;
      this.label2.Text = "作成するドライブ";
      // 
      // cmdCreate
      // 
      this.cmdCreate.Enabled = false;
      this.cmdCreate.Location = new System.Drawing.Point(284, 73);
      this.cmdCreate.Name = "cmdCreate";
      this.cmdCreate.Size = new System.Drawing.Size(72, 24);
      this.cmdCreate.TabIndex = 5;
      this.cmdCreate.Text = "作成";
      this.cmdCreate.Click += new System.EventHandler(this.cmdCreate_Click);
      // 
      // cmdEnd
      // 
      this.cmdEnd.Location = new System.Drawing.Point(362, 73);
      this.cmdEnd.Name = "cmdEnd";
      this.cmdEnd.Size = new System.Drawing.Size(72, 24);
      this.cmdEnd.TabIndex = 6;
      this.cmdEnd.Text = "終了";
      this.cmdEnd.Click += new System.EventHandler(this.cmdEnd_Click);
      // 
      // groupBox1
      // 
      this.groupBox1.Location = new System.Drawing.Point(9, 64);
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.Size = new System.Drawing.Size(431, 3);
      this.groupBox1.TabIndex = 7;
      this.groupBox1.TabStop = false;
      // 
      // cmdDelete
      // 
      this.cmdDelete.Location = new System.Drawing.Point(206, 73);
      this.cmdDelete.Name = "cmdDelete";
      this.cmdDelete.Size = new System.Drawing.Size(72, 24);
      this.cmdDelete.TabIndex = 8;
      this.cmdDelete.Text = "解除";
      this.cmdDelete.Click += new System.EventHandler(this.cmdDelete_Click);
      // 
      // cmdStartup
      // 
      this.cmdStartup.Location = new System.Drawing.Point(208, 37);
      this.cmdStartup.Name = "cmdStartup";
      this.cmdStartup.Size = new System.Drawing.Size(226, 24);
      this.cmdStartup.TabIndex = 9;
      this.cmdStartup.Text = "Windows起動時に自動認識させる";
      this.cmdStartup.Click += new System.EventHandler(this.cmdStartup_Click);
      // 
      // pictureBox1
      // 
      this.pictureBox1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
      this.pictureBox1.Location = new System.Drawing.Point(12, 71);
      this.pictureBox1.Name = "pictureBox1";
      this.pictureBox1.Size = new System.Drawing.Size(157, 27);
      this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
      this.pictureBox1.TabIndex = 10;
      this.pictureBox1.TabStop = false;
      // 
      // FMClientF1
      // 
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
      this.ClientSize = new System.Drawing.Size(445, 103);
      this.Controls.Add(this.pictureBox1);
      this.Controls.Add(this.cmdStartup);
      this.Controls.Add(this.cmdDelete);
      this.Controls.Add(this.groupBox1);
      this.Controls.Add(this.cmdEnd);
      this.Controls.Add(this.cmdCreate);
      this.Controls.Add(this.label2);
      this.Controls.Add(this.cmbDrive);
      this.Controls.Add(this.cmdCheck);
      this.Controls.Add(this.label1);
      this.Controls.Add(this.txtFileMediaID);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.MaximizeBox = false;
      this.Name = "FMClientF1";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = "FileMedia Client Tool - Ver.1.0.0";
      this.Load += new System.EventHandler(this.FMClientF1_Load);
      this.ResumeLayout(false);

    }
    #endregion

    /// <summary>
    /// Settings come from FMClient.ini in the current working directory, so what is restored
    /// depends on where the program was started from.
    /// </summary>
    private void FMClientF1_Load(object sender, System.EventArgs e)
    {
      string[] drives = System.Environment.GetLogicalDrives();

      string LogDrive, CmbDrive;

      string FileMediaID, DriveName;

      System.Text.StringBuilder sb = new System.Text.StringBuilder(1024);

      string CurrentPath = System.IO.Directory.GetCurrentDirectory();


      WinAPI.fn_GetPrivateProfileString("SYSTEM", "FileMediaID", "", sb, (uint)sb.Capacity,
					CurrentPath + "\\FMClient.ini");
      FileMediaID = sb.ToString();

      WinAPI.fn_GetPrivateProfileString("SYSTEM", "FileMediaDrive", "", sb, (uint)sb.Capacity,
					CurrentPath + "\\FMClient.ini");
      DriveName = sb.ToString();


      //ドライブ一覧をコンボボックスに設定する
      cmbDrive.Items.AddRange(DRIVES);

      //コンポボックスに設定したデータを現在使用しているドライブで検索し作成可能かどうかを判定
      for (int i = 0; i < drives.Length; i++)
      {
	// Only the first character is compared, upper-cased, so a logical drive "d:\" matches the list
	// entry "D:".
	LogDrive = drives[i].Substring(0, 1).ToUpper();

	for(int j = 0; j < cmbDrive.Items.Count; j++)
	{
	  CmbDrive = cmbDrive.Items[j].ToString().Substring(0, 1);

	  if (LogDrive == CmbDrive)
	  {
	    // A saved drive letter stays selectable even when it is in use, while any other in-use
	    // letter is removed. Example: logical drives C: and E: with saved drive E: leave E: in the
	    // list but not C:.
	    if(DriveName.Trim() != "")
	    {
	      if (CmbDrive != DriveName.Substring(0, 1))
		cmbDrive.Items.RemoveAt(j);
	    }
	    else
	      cmbDrive.Items.RemoveAt(j);
	  }	  
	}
      }

      txtFileMediaID.Text = FileMediaID.Trim();

      // Falls back to the first remaining letter; the loop below replaces this with the saved
      // drive when that letter is still listed.
      cmbDrive.SelectedIndex = 0;						//デフォルト

      if(DriveName.Trim() != "")
      {
	for (int i = 0; i < cmbDrive.Items.Count; i++)
	{
	  CmbDrive = cmbDrive.Items[i].ToString().Substring(0, 1);

	  if(CmbDrive == DriveName.Substring(0, 1)) 
	  {
	    cmbDrive.SelectedIndex = i;
	    return;
	  }
	}
      }
    }

    /// <summary>
    /// Decrypts the entered ID with CryptKey into a file path. An empty result or a missing file
    /// keeps Create disabled; only an existing file enables it.
    /// </summary>
    private void cmdCheck_Click(object sender, System.EventArgs e)
    {
      string FilePath;
 
      FilePath = Crypt.DecryptString(txtFileMediaID.Text, CryptKey);

      if(FilePath == "")
      {
	MessageBox.Show("FileMediaIDが間違っているか、ネットワークに接続が出来ません。管理者に連絡をしてください。", "",  MessageBoxButtons.OK, MessageBoxIcon.Error);
	cmdCreate.Enabled = false;	
      }
      else if(!System.IO.File.Exists(FilePath))
      {
	MessageBox.Show("FileMediaが見つかりません。管理者に連絡をしてください。", "",  MessageBoxButtons.OK, MessageBoxIcon.Error);
	cmdCreate.Enabled = false;	
      }
      else
      {
	MessageBox.Show("FileMediaは正常です。", "",  MessageBoxButtons.OK, MessageBoxIcon.Information);
	cmdCreate.Enabled = true;	
      }

    }

    private void cmdEnd_Click(object sender, System.EventArgs e)
    {
      Close();
    }

    /// <summary>
    /// Decrypts again instead of reusing the Check result, so the mounted path follows the text
    /// currently in the box.
    /// </summary>
    private void cmdCreate_Click(object sender, System.EventArgs e)
    {
      string FilePath;
      int ret;

      string CurrentPath = System.IO.Directory.GetCurrentDirectory();

      //復合する
      FilePath = Crypt.DecryptString(txtFileMediaID.Text, CryptKey);

      string FileMediaID = txtFileMediaID.Text;
      string DriveName   = cmbDrive.Items[cmbDrive.SelectedIndex].ToString();

      //FileMediaのドライブを作成する。
      ret = FileMedia.fn_FileMediaMountFile(0, DriveName, FilePath);

      // Any non-zero return from the mount is a failure; disabling Create forces another Check
      // before retrying.
      if (ret != 0)
      {
	MessageBox.Show("ドライブの作成ができません。次の原因が考えられます。\nドライバのインストールがされていない\nすでにドライブが存在する\nネットワークが繋がっていない", "",  MessageBoxButtons.OK, MessageBoxIcon.Error);
	cmdCreate.Enabled = false;	
	return;
      }

      // The ID as typed (still encrypted), not the decrypted path, is saved, so Load and the
      // /PROC_AUTO start can decrypt it again.
      WinAPI.fn_SetPrivateProfileString("SYSTEM", "FileMediaID", FileMediaID, CurrentPath + "\\FMClient.ini");
      WinAPI.fn_SetPrivateProfileString("SYSTEM", "FileMediaDrive", DriveName, CurrentPath + "\\FMClient.ini");

      MessageBox.Show("FileMediaドライブを作成しました。アプリケーションを終了してください。", "",  MessageBoxButtons.OK, MessageBoxIcon.Information);
    }

    /// <summary>
    /// Unmounts whatever letter is selected in the combo box; no message is shown either way.
    /// </summary>
    private void cmdDelete_Click(object sender, System.EventArgs e)
    {
      string DriveName   = cmbDrive.Items[cmbDrive.SelectedIndex].ToString();

      FileMedia.fn_FileMediaUmountFile(DriveName);
    }

    /// <summary>
    /// Saves a shortcut in the user's Startup folder that runs FMClient.exe from the current
    /// directory with /PROC_AUTO, which Main handles by mounting from the INI without the form.
    /// </summary>
    private void cmdStartup_Click(object sender, System.EventArgs e)
    {
      string CurrentPath = System.IO.Directory.GetCurrentDirectory();
      string LinkFile = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Startup), "FileMedia自動起動.lnk");

      ShellLink shellLink = new ShellLink();

      shellLink.Description = "FileMediaのショートカットです。";
      shellLink.TargetPath = CurrentPath + "\\" + "FMClient.exe";
      shellLink.DisplayMode = FMClient.ShellLink.ShellLinkDisplayMode.Normal;	//表示モード
      shellLink.Arguments = "/PROC_AUTO";
      // The automatic start finds FMClient.ini through the current directory, so the shortcut must
      // start in the program folder.
      shellLink.WorkingDirectory = CurrentPath;

      shellLink.Save(LinkFile);

      Console.WriteLine("{0}を作成しました。", shellLink.CurrentFile);

      shellLink.Dispose();
      shellLink = null;

    }
  }
}
