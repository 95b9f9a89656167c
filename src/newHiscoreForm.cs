/*
 * Asks the player for a name after a new high score and stores it in the parent form's list for
 * the current difficulty. The constructor takes the score and its zero-based rank, which is shown
 * to the player as rank plus one. Pressing Ok builds a Hiscore and inserts it at that rank, then
 * hides the soft input panel and closes the form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;

namespace ColorHuntMag
{
	/// <summary>
	/// This is the new hiscore form
	/// </summary>
	public class newHiscoreForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TextBox name;
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.Label label1;
		Form1 parentForm;
		int score, index;
		private Microsoft.WindowsCE.Forms.InputPanel inputPanel1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.MainMenu mainMenu1;
	

		public newHiscoreForm(Form1 form, int sc, int idx)
		{	
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			label2.Text = 
				"Vous avez le score n° " + (idx+1).ToString() + 
				"\n avec " + sc.ToString() + " points";
			parentForm = form;
			score = sc;
			index = idx;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.name = new System.Windows.Forms.TextBox();
			this.btnOk = new System.Windows.Forms.Button();
			this.inputPanel1 = new Microsoft.WindowsCE.Forms.InputPanel();
			this.label2 = new System.Windows.Forms.Label();
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
			this.label1.Location = new System.Drawing.Point(64, 64);
			this.label1.Size = new System.Drawing.Size(112, 20);
			this.label1.Text = "Entrez votre nom :";
			this.label1.ParentChanged += new System.EventHandler(this.label1_ParentChanged);
			this.name.Location = new System.Drawing.Point(48, 88);
			this.name.MaxLength = 8;
			this.name.Size = new System.Drawing.Size(136, 20);
			this.name.Text = "";
			this.name.TextChanged += new System.EventHandler(this.name_TextChanged);
			this.btnOk.Location = new System.Drawing.Point(80, 120);
			this.btnOk.Text = "Ok";
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			this.inputPanel1.Enabled = true;
			this.inputPanel1.EnabledChanged += new System.EventHandler(this.inputPanel1_EnabledChanged);
			this.label2.Location = new System.Drawing.Point(32, 24);
			this.label2.Size = new System.Drawing.Size(168, 40);
			this.label2.Text = "Vous avez le score n° avec points";
			this.label2.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.ClientSize = new System.Drawing.Size(240, 224);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.btnOk);
			this.Controls.Add(this.name);
			this.Controls.Add(this.label1);
			this.Menu = this.mainMenu1;
			this.Text = "Hi Score";
			this.GotFocus += new System.EventHandler(this.newHiscoreForm_GotFocus);
			this.Load += new System.EventHandler(this.newHiscoreForm_Load);

		}
		#endregion

		private void label1_ParentChanged(object sender, System.EventArgs e)
		{
		}

		private void pictureBox1_ParentChanged(object sender, System.EventArgs e)
		{
		
		}

		private void btnOk_Click(object sender, System.EventArgs e)
		{
			Hiscore h = new Hiscore(name.Text, score);
			// Levels 1, 2 and 3 pick the easy, normal and hard lists; any other level stores
			// nothing.
			switch(parentForm.difficultyLevel) 
			{
				case 1:
					parentForm.hiscores_easy.Insert(index, h);
					break;
				case 2:
					parentForm.hiscores_normal.Insert(index, h);
					break;
				case 3: 
					parentForm.hiscores_hard.Insert(index, h);
					break;
			}
			inputPanel1.Enabled = false;
			Close();
		}

		private void newHiscoreForm_Load(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Each time the form gets focus, the cursor goes to the name box, which takes at most 8
		/// characters, and the soft keyboard is shown.
		/// </summary>
		private void newHiscoreForm_GotFocus(object sender, System.EventArgs e)
		{
			name.Focus();
			inputPanel1.Enabled = true;
		}

		private void name_TextChanged(object sender, System.EventArgs e)
		{
		
		}

		private void inputPanel1_EnabledChanged(object sender, System.EventArgs e)
		{
		
		}
	}
}
