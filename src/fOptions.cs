/*
 * Reads each saved option from FormMain.rgTsfs into FormMain's static fields, falling back to the
 * field's current value, then mirrors them into the controls and rebuilds the two tinted
 * backgrounds. Each control's handler writes its value back to FormMain and, through save, to the
 * registry at once. Setting the controls in the constructor sets off those handlers too, so they
 * change FormMain there but save writes nothing until construction ends. changeTab lets a caller
 * open either tab.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Microsoft.Win32;

namespace or
{
	/// <summary>
	/// Colours (tab 0) and options (tab 1). Building it applies the saved settings from
	/// HKCU\Software\io\or06, or FormMain's own values where none are saved: the connection, the
	/// speed scale, refresh speed, second text row, close animation, and the window colour that
	/// tints the two backgrounds draw() reads. Every change applies at once and is saved.
	/// </summary>
	public class fOptions : Form
	{
		private TabControl tabControl1 = new TabControl();
		private TabPage tabColors = new TabPage("Colors");
		private TabPage tabOptions = new TabPage("Options");
		private Panel pColor = new Panel();
		private Button butColor = new Button();
		private ComboBox cbAdapter = new ComboBox();
		private CheckBox chkAutoSpeed = new CheckBox();
		private CheckBox chkLockSpeed = new CheckBox();
		private TextBox tbLineSpeed = new TextBox();
		private TextBox tbUpSpeed = new TextBox();
		private ComboBox cbRefresh = new ComboBox();
		private CheckBox chkCpuUpload = new CheckBox();
		private CheckBox chkFormAni = new CheckBox();

		private static Color color = Color.FromArgb(48,64,96);

		// Set once the constructor has applied the saved settings: until then the handlers it
		// sets off have nothing new to save.
		private bool loaded = false;

		public fOptions()
		{
			// Controls are built and their handlers attached first, so the assignments below
			// already run the handlers.
			InitializeComponent();

			RegistryKey rg = FormMain.rgTsfs;
			FormMain.bAutoSpeed = Convert.ToBoolean(rg.GetValue("autoSpeed",FormMain.bAutoSpeed));
			FormMain.bLockSpeed = Convert.ToBoolean(rg.GetValue("lockSpeed",FormMain.bLockSpeed));
			FormMain.lineSpeed = Convert.ToDouble(rg.GetValue("lineSpeed",FormMain.lineSpeed));
			FormMain.upSpeed = Convert.ToDouble(rg.GetValue("upSpeed",FormMain.upSpeed));
			FormMain.refreshSpeed = Convert.ToInt32(rg.GetValue("refreshSpeed",FormMain.refreshSpeed));
			FormMain.bCpuUpload = Convert.ToBoolean(rg.GetValue("cpuUpload",FormMain.bCpuUpload));
			FormMain.formAniOn = Convert.ToBoolean(rg.GetValue("formAni",FormMain.formAniOn));

			chkAutoSpeed.Checked = FormMain.bAutoSpeed;
			chkLockSpeed.Checked = FormMain.bLockSpeed;
			tbLineSpeed.Text = FormMain.lineSpeed.ToString();
			tbUpSpeed.Text = FormMain.upSpeed.ToString();
			// Index 0, 1 and 2 are Slow, Normal and Fast, the order the items are added in
			// InitializeComponent.
			cbRefresh.SelectedIndex = FormMain.refreshSpeed;
			chkCpuUpload.Checked = FormMain.bCpuUpload;
			chkFormAni.Checked = FormMain.formAniOn;

			// A colour saved as an ARGB int is turned back into a Color; with none saved the
			// default 48,64,96 is used, and the two backgrounds are tinted either way.
			setColor(Color.FromArgb(Convert.ToInt32(rg.GetValue("color",color.ToArgb()))));

			// The saved connection, else the first one.
			if(FormMain.adapters != null && FormMain.adapters.Length > 0)
			{
				string name = Convert.ToString(rg.GetValue("adapter",""));
				int index = 0;

				for(int i=0;i<FormMain.adapters.Length;i++)
				{
					cbAdapter.Items.Add(FormMain.adapters[i].name);

					// With two connections of the same name the last one wins; with no match the
					// index stays 0.
					if(FormMain.adapters[i].name == name)
						index = i;
				}

				// Setting the index raises cbAdapter_SelectedIndexChanged, which sets
				// FormMain.adapter even here, while only its save is skipped.
				cbAdapter.SelectedIndex = index;
			}

			loaded = true;
		}

		public void changeTab(int tab)
		{
			tabControl1.SelectedIndex = tab;
		}

		private void InitializeComponent()
		{
			Label lColor = new Label();
			lColor.Text = "Window color:";
			lColor.SetBounds(10,15,90,20);
			pColor.BorderStyle = BorderStyle.FixedSingle;
			pColor.SetBounds(105,12,40,22);
			butColor.Text = "Choose...";
			butColor.SetBounds(155,11,80,25);
			butColor.Click += new EventHandler(butColor_Click);
			tabColors.Controls.AddRange(new Control[] {lColor,pColor,butColor});

			Label lAdapter = new Label();
			lAdapter.Text = "Connection:";
			lAdapter.SetBounds(10,13,110,20);
			cbAdapter.DropDownStyle = ComboBoxStyle.DropDownList;
			cbAdapter.SetBounds(125,10,150,21);
			cbAdapter.SelectedIndexChanged += new EventHandler(cbAdapter_SelectedIndexChanged);

			chkAutoSpeed.Text = "Automatic speed scale";
			chkAutoSpeed.SetBounds(10,38,265,20);
			chkAutoSpeed.CheckedChanged += new EventHandler(chkAutoSpeed_CheckedChanged);

			chkLockSpeed.Text = "Locked (one peak for both directions)";
			chkLockSpeed.SetBounds(25,60,250,20);
			chkLockSpeed.CheckedChanged += new EventHandler(chkLockSpeed_CheckedChanged);

			Label lLineSpeed = new Label();
			lLineSpeed.Text = "Download speed (kbps):";
			lLineSpeed.SetBounds(10,88,150,20);
			tbLineSpeed.SetBounds(165,85,110,20);
			tbLineSpeed.Leave += new EventHandler(tbSpeed_Leave);

			Label lUpSpeed = new Label();
			lUpSpeed.Text = "Upload speed (kbps):";
			lUpSpeed.SetBounds(10,113,150,20);
			tbUpSpeed.SetBounds(165,110,110,20);
			tbUpSpeed.Leave += new EventHandler(tbSpeed_Leave);

			Label lRefresh = new Label();
			lRefresh.Text = "Refresh speed:";
			lRefresh.SetBounds(10,140,110,20);
			cbRefresh.DropDownStyle = ComboBoxStyle.DropDownList;
			cbRefresh.Items.AddRange(new object[] {"Slow","Normal","Fast"});
			cbRefresh.SetBounds(125,137,150,21);
			cbRefresh.SelectedIndexChanged += new EventHandler(cbRefresh_SelectedIndexChanged);

			chkCpuUpload.Text = "CPU usage in the second row (else upload)";
			chkCpuUpload.SetBounds(10,165,265,20);
			chkCpuUpload.CheckedChanged += new EventHandler(chkCpuUpload_CheckedChanged);

			chkFormAni.Text = "Close animation";
			chkFormAni.SetBounds(10,188,265,20);
			chkFormAni.CheckedChanged += new EventHandler(chkFormAni_CheckedChanged);

			tabOptions.Controls.AddRange(new Control[] {lAdapter,cbAdapter,chkAutoSpeed,chkLockSpeed,lLineSpeed,tbLineSpeed,lUpSpeed,tbUpSpeed,lRefresh,cbRefresh,chkCpuUpload,chkFormAni});

			tabControl1.TabPages.AddRange(new TabPage[] {tabColors,tabOptions});
			tabControl1.Dock = DockStyle.Fill;

			Controls.Add(tabControl1);
			ClientSize = new Size(295,245);
			FormBorderStyle = FormBorderStyle.FixedToolWindow;
			StartPosition = FormStartPosition.CenterScreen;
			Text = "Options";
		}

		private void save(string name, object value)
		{
			if(!loaded)
				return;

			// Flush writes the value to the registry at once rather than when the key is closed.
			FormMain.rgTsfs.SetValue(name,value);
			FormMain.rgTsfs.Flush();
		}

		/// <summary>
		/// Tints a white placeholder from ui/default with the colour.
		/// </summary>
		private static Image tint(string file, Color c)
		{
			Image src = Image.FromFile(FormMain.imgPath + file);
			Bitmap bmp = new Bitmap(src.Width,src.Height,PixelFormat.Format32bppArgb);

			// A fresh ColorMatrix is the identity, so only red, green and blue are scaled and
			// alpha is kept. A white pixel becomes c exactly; with c = 48,64,96 a mid grey of 128
			// becomes about 24,32,48.
			ColorMatrix m = new ColorMatrix();
			m.Matrix00 = c.R / 255f;
			m.Matrix11 = c.G / 255f;
			m.Matrix22 = c.B / 255f;
			ImageAttributes ia = new ImageAttributes();
			ia.SetColorMatrix(m);

			Graphics g = Graphics.FromImage(bmp);
			g.DrawImage(src,new Rectangle(0,0,src.Width,src.Height),0,0,src.Width,src.Height,GraphicsUnit.Pixel,ia);
			g.Dispose();
			ia.Dispose();
			src.Dispose();

			return bmp;
		}

		private void setColor(Color c)
		{
			color = c;
			pColor.BackColor = c;
			FormMain.imgFormBkgSmall = tint("bkgSmall.png",c);
			FormMain.imgPanelBkg = tint("panelBkg.png",c);
			save("color",c.ToArgb());
		}

		private void butColor_Click(object sender, EventArgs e)
		{
			ColorDialog dlg = new ColorDialog();
			dlg.Color = color;

			if(dlg.ShowDialog() == DialogResult.OK)
				setColor(dlg.Color);
		}

		private void cbAdapter_SelectedIndexChanged(object sender, EventArgs e)
		{
			// SelectedIndex is an index into FormMain.adapters because the items were added in
			// that array's order.
			FormMain.adapter = FormMain.adapters[cbAdapter.SelectedIndex];
			save("adapter",FormMain.adapter.name);

			// On an adapter's first use its log does not exist yet; the next sample creates it.
			try
			{
				statistic.openAdapter();
			}
			catch
			{
			}
		}

		private void chkAutoSpeed_CheckedChanged(object sender, EventArgs e)
		{
			FormMain.bAutoSpeed = chkAutoSpeed.Checked;
			save("autoSpeed",FormMain.bAutoSpeed);
		}

		private void chkLockSpeed_CheckedChanged(object sender, EventArgs e)
		{
			FormMain.bLockSpeed = chkLockSpeed.Checked;
			save("lockSpeed",FormMain.bLockSpeed);
		}

		/// <summary>
		/// A speed that is not a number above 0 is refused and the old value shown again.
		/// </summary>
		private void tbSpeed_Leave(object sender, EventArgs e)
		{
			double val;

			// Each box is handled on its own, so a valid download speed is kept even when the
			// upload box holds text such as "abc".
			if(double.TryParse(tbLineSpeed.Text,out val) && val > 0)
			{
				FormMain.lineSpeed = val;
				save("lineSpeed",val);
			}

			if(double.TryParse(tbUpSpeed.Text,out val) && val > 0)
			{
				FormMain.upSpeed = val;
				save("upSpeed",val);
			}

			// Writing back shows the values in use, so refused text disappears and accepted text
			// is shown in its ToString form, e.g. "1e3" becomes "1000".
			tbLineSpeed.Text = FormMain.lineSpeed.ToString();
			tbUpSpeed.Text = FormMain.upSpeed.ToString();
		}

		private void cbRefresh_SelectedIndexChanged(object sender, EventArgs e)
		{
			FormMain.refreshSpeed = cbRefresh.SelectedIndex;
			save("refreshSpeed",FormMain.refreshSpeed);
		}

		private void chkCpuUpload_CheckedChanged(object sender, EventArgs e)
		{
			FormMain.bCpuUpload = chkCpuUpload.Checked;
			save("cpuUpload",FormMain.bCpuUpload);
		}

		private void chkFormAni_CheckedChanged(object sender, EventArgs e)
		{
			FormMain.formAniOn = chkFormAni.Checked;
			save("formAni",FormMain.formAniOn);
		}
	}
}
