using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Collections;
using System.Data;
using System.IO;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;

namespace ColorHuntMag
{
	public partial class Form1 : System.Windows.Forms.Form
	{
		#region Relatif aux images
		private const int	IMG_SMILE			= 14;
		private const int	IMG_EXCLAMATION		= 4;
		private const int	IMG_CLICK_CIRCLE	= 5;
		private const int	IMG_BONUS			= 15;
		private const int	IMG_1				= 1;
		private const int	IMG_5				= 6;
		private const int	IMG_20				= 19;
		private const int	BUBBLE_BOMB			= 16;
		private const int	BUBBLE_BOMB_STRESSED= 17;
		private const int	BUBBLE_BONUS		= 100;
		private const int	BUBBLE_DEMON		= 18;
		#endregion

		#region Variables chances
		private int CHANCES_BOMB			= 20;
		private int CHANCES_BONUS			= 20;
		private int CHANCES_DEMON			= 8;
		#endregion


		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.Timer timer1;
		private int			playground_height	= 9;					// 9 tiles high
		private int			playground_width		= 9;					// 9 tiles large
		private int			score				= 0;					// player score
		private bool		gameOver			= false;				// tells if game is over or not
		private bool		splash				= true;					// mode - if in splash screen
		private int			splashScreen		= 0;					// if mode is splash, which one is shown
		private bool		isHiscoreTableActive= false;				// mode - if the hi score table is active
		private bool		pause				= false;				// mode - if the pause is active
		private bool		bubbleInMove		= false;				// true if a bubble is already following a path
		private int			frameCounter		= 0;					// used to display the game over "Touch Screen to Restart" messages
		private int			nextBubbleCounter	= 0;					// keep a time track to throw new bubbles on the playground
		private int			nextBubbleThreshold	= 2000;					// counter's max value. when counter value overtakes this one, a new bubble is thrown
		private int			newTicks			= 0;					// time reference used to calculate loop round duration
		private int			oldTicks			= 0;					// keep a time track to measure how long a round takes
		private int			ticksDiff			= 0;					// holds the loop round duration
		private int			splashTicks			= 0;					// time counter for splash screen display
		private SpriteCollection sprites;
		private int			iSprites;
		private int[]		x;										// horizontal position of the sprite on screen
		private int[]		y;										// vertical position of the sprite on screen	
		private int[]		dx;										// horizontal movement
		private int[]		dy;										// vertical movement
		private Bitmap		bmpOffscreen;							// backbuffer
		private Color		lowerColor;								// the upper left pixel tells us which color is the transparency color
		private int			select_x			= -1;				// selection X tile
		private int			select_y			= -1;				// selection Y tile
		private int			select_color		= 0;				// selection color
		private int			select_timer		= 0;				// selection timer
		private int			select_effect_frame	= 0;				// image object to normally display around selected bubble
		private int			tap_x				= 0;				// touch point horizontal position
		private int			tap_y				= 0;				// touch point vertical position
		private int			old_tap_x			= 0;				// touch previous point horizontal position
		private int			old_tap_y			= 0;				// touch previous point vertical position
		private int			tap_debugCount		= 0;				// total count of tap's distances (distance calculated with the previous tap)
		private int			depart_x			= 0;				// at start, first tile X (used to calculate a bubble's path)
		private int			depart_y			= 0;				// at start, first tile Y (used to calculate a bubble's path)
		private int			destination_x		= 0;				// at start, destination tile X (used to calculate a bubble's path)
		private int			destination_y		= 0;				// at start, destination tile Y (used to calculate a bubble's path)
		private int			pathList_idx		= 0;				// keep track to record the position in the path of current bubble displayed
		public int			difficultyLevel;						// keep track of user's speed choice (easy, normal or hard)
		private int			bubblesNeeded		= 5;				// before next round, user needs to pop this numb of bubble(s)
		public	ArrayList	hiscores_easy;							// object containing the records of hi-scores (easy mode)
		public	ArrayList	hiscores_normal;						// object containing the records of hi-scores (normal mode)
		public	ArrayList	hiscores_hard;							// object containing the records of hi-scores (all senses mode)
		private int			latestHiscoreIndex	= -1;				// keep track of hi-score position if user has a new record
		private int			latestHiscoreLevel	= 1;				// keep track of difficulty mode user has reached a new record
		private bool		showTicks			= false;				// debug mode only data - true to display time a round duration in ms
		private bool		showPath			= false;				// debug mode only data - true to display path elements coords of a bubble
		private bool		needBubbleIfNoScore	= false;				// if player didn't pop any bubble while round, throw a new one
		private bool		quake				= false;
		private int[]		okBubbles;									// to track which bubbles are still alive in the playground
		private Random		r;											// random number generator
		private int[]		nextBubbles;								// display in preview next bubbles that'll be thrown somewhere in playground
		private Landscape	land;										// the board/playground
		private Path		searchPath;									// A* currently used object
		private Pen			oPen;										// selection mark and debug path points
		private Brush		oBrush;										// game over message
		private Graphics	gxOff;										// a shorcut to backbuffer
		private Graphics	gxRealScreen;								// a shortcut for front screen, used only at the end to display entire backbuffer content
		private Rectangle	copyRectangle;								// rectangle positionning of current displayed image
		private ImageAttributes[] ia;									// image attributes for game images
		private ImageAttributes[] ia9x9;								// image attributes for sprites
		private ImageAttributes[] ia75x75;								// image attributes for big bubbles
		private ImageAttributes[] iaTitles;								// image attributes for menu images (like hi scores, game over, pause)
		private Bitmap		bmpBackground;								// background layer 
		private System.Windows.Forms.MenuItem optionsMenu;
		private System.Windows.Forms.ImageList imageList2;
		private Graphics	gxBackground;								// shortcut to background layer
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label labelScore;
		private System.Windows.Forms.ImageList imageList3;
		private System.Windows.Forms.MenuItem gameMenu;
		private System.Windows.Forms.MenuItem newGameItem;
		private System.Windows.Forms.MenuItem quitItem;
		private System.Windows.Forms.MenuItem hiScoresItem;
		private System.Windows.Forms.MenuItem resumeItem;
		private System.Windows.Forms.MenuItem levelMenu;
		private System.Windows.Forms.MenuItem niveau1;
		private System.Windows.Forms.MenuItem niveau2;
		private System.Windows.Forms.MenuItem niveau3;
		private System.Windows.Forms.ImageList imageList75x75;
		private System.Windows.Forms.MenuItem pauseItem;
		private System.Windows.Forms.MenuItem aboutItem;
		private System.Windows.Forms.MenuItem separatorItem;
		private System.Windows.Forms.Label labelDebug;
		private System.Windows.Forms.Label labelNextBubble;
		private System.Windows.Forms.ImageList splashList;
		#region Debug
		private bool showCooperatorList		= false;
		private bool showOpenList			= false;
		#endregion


		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}


		#region Code généré par le Concepteur Windows Form
		private void InitializeComponent() {
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Form1));
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.gameMenu = new System.Windows.Forms.MenuItem();
			this.newGameItem = new System.Windows.Forms.MenuItem();
			this.resumeItem = new System.Windows.Forms.MenuItem();
			this.hiScoresItem = new System.Windows.Forms.MenuItem();
			this.quitItem = new System.Windows.Forms.MenuItem();
			this.optionsMenu = new System.Windows.Forms.MenuItem();
			this.levelMenu = new System.Windows.Forms.MenuItem();
			this.niveau1 = new System.Windows.Forms.MenuItem();
			this.niveau2 = new System.Windows.Forms.MenuItem();
			this.niveau3 = new System.Windows.Forms.MenuItem();
			this.separatorItem = new System.Windows.Forms.MenuItem();
			this.aboutItem = new System.Windows.Forms.MenuItem();
			this.pauseItem = new System.Windows.Forms.MenuItem();
			this.label1 = new System.Windows.Forms.Label();
			this.timer1 = new System.Windows.Forms.Timer();
			this.labelScore = new System.Windows.Forms.Label();
			this.imageList1 = new System.Windows.Forms.ImageList();
			this.imageList2 = new System.Windows.Forms.ImageList();
			this.imageList3 = new System.Windows.Forms.ImageList();
			this.imageList75x75 = new System.Windows.Forms.ImageList();
			this.splashList = new System.Windows.Forms.ImageList();
			this.labelDebug = new System.Windows.Forms.Label();
			this.labelNextBubble = new System.Windows.Forms.Label();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.Add(this.gameMenu);
			this.mainMenu1.MenuItems.Add(this.optionsMenu);
			this.mainMenu1.MenuItems.Add(this.pauseItem);
			// 
			// gameMenu
			// 
			this.gameMenu.MenuItems.Add(this.newGameItem);
			this.gameMenu.MenuItems.Add(this.resumeItem);
			this.gameMenu.MenuItems.Add(this.hiScoresItem);
			this.gameMenu.MenuItems.Add(this.quitItem);
			this.gameMenu.Text = "Jeu";
			// 
			// newGameItem
			// 
			this.newGameItem.Text = "Nouveau";
			this.newGameItem.Click += new System.EventHandler(this.newGameItem_Click);
			// 
			// resumeItem
			// 
			this.resumeItem.Enabled = false;
			this.resumeItem.Text = "Reprendre";
			this.resumeItem.Click += new System.EventHandler(this.resumeItem_Click);
			// 
			// hiScoresItem
			// 
			this.hiScoresItem.Text = "Hi Scores";
			this.hiScoresItem.Click += new System.EventHandler(this.hiScoresItem_Click);
			// 
			// quitItem
			// 
			this.quitItem.Text = "Quitter";
			this.quitItem.Click += new System.EventHandler(this.quitItem_Click);
			// 
			// optionsMenu
			// 
			this.optionsMenu.MenuItems.Add(this.levelMenu);
			this.optionsMenu.MenuItems.Add(this.separatorItem);
			this.optionsMenu.MenuItems.Add(this.aboutItem);
			this.optionsMenu.Text = "Options";
			// 
			// levelMenu
			// 
			this.levelMenu.MenuItems.Add(this.niveau1);
			this.levelMenu.MenuItems.Add(this.niveau2);
			this.levelMenu.MenuItems.Add(this.niveau3);
			this.levelMenu.Text = "Niveau";
			// 
			// niveau1
			// 
			this.niveau1.Text = "Facile (réflexion)";
			this.niveau1.Click += new System.EventHandler(this.niveau1_Click);
			// 
			// niveau2
			// 
			this.niveau2.Checked = true;
			this.niveau2.Text = "Normal";
			this.niveau2.Click += new System.EventHandler(this.niveau2_Click);
			// 
			// niveau3
			// 
			this.niveau3.Text = "Difficile";
			this.niveau3.Click += new System.EventHandler(this.niveau3_Click);
			// 
			// separatorItem
			// 
			this.separatorItem.Text = "-";
			// 
			// aboutItem
			// 
			this.aboutItem.Text = "A propos...";
			this.aboutItem.Click += new System.EventHandler(this.aboutItem_Click);
			// 
			// pauseItem
			// 
			this.pauseItem.Enabled = false;
			this.pauseItem.Text = "Pause";
			this.pauseItem.Click += new System.EventHandler(this.pauseItem_Click);
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
			this.label1.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.label1.Location = new System.Drawing.Point(8, 248);
			this.label1.Size = new System.Drawing.Size(48, 16);
			this.label1.Text = "SCORE";
			// 
			// timer1
			// 
			this.timer1.Interval = 20;
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// labelScore
			// 
			this.labelScore.ForeColor = System.Drawing.Color.White;
			this.labelScore.Location = new System.Drawing.Point(56, 248);
			this.labelScore.Size = new System.Drawing.Size(40, 16);
			this.labelScore.Text = "0";
			// 
			// labelDebug
			// 
			this.labelDebug.ForeColor = System.Drawing.Color.White;
			this.labelDebug.Location = new System.Drawing.Point(128, 248);
			this.labelDebug.Size = new System.Drawing.Size(56, 16);
			// 
			// labelNextBubble
			// 
			this.labelNextBubble.ForeColor = System.Drawing.Color.White;
			this.labelNextBubble.Location = new System.Drawing.Point(192, 247);
			this.labelNextBubble.Size = new System.Drawing.Size(40, 16);
			// 
			// Form1
			// 
			this.BackColor = System.Drawing.Color.Black;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.Controls.Add(this.labelNextBubble);
			this.Controls.Add(this.labelDebug);
			this.Controls.Add(this.labelScore);
			this.Controls.Add(this.label1);
			this.Menu = this.mainMenu1;
			this.Text = "ColorMag";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Form1_MouseDown);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.Form1_Closing);
			this.Load += new System.EventHandler(this.Form1_Load);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Form1_MouseUp);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.Form1_Paint);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Form1_MouseMove);

		}
		#endregion
		static void Main() 
		{
			Application.Run(new Form1());
		}

		public Form1()
		{
			InitializeComponent();

			this.r				= new Random();
			this.sprites		= new SpriteCollection();
			this.nextBubbles	= new int[5];
			this.oPen			= new Pen(Color.White);
			this.oBrush			= new SolidBrush(Color.White);
		}


		private void Form1_Load(object sender, System.EventArgs e)
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Form1));

			// liste d'assets
			// ==============
			// bulles de couleur, bulle de demon, bulle de bonus, case
			this.imageList1.Images.Add((System.Drawing.Image)(resources.GetObject("resource")));							// 0
			this.imageList1.Images.Add((System.Drawing.Image)(resources.GetObject("resource1")));						// 1
			this.imageList1.Images.Add((System.Drawing.Image)(resources.GetObject("resource2")));						// 2
			this.imageList1.Images.Add((System.Drawing.Image)(resources.GetObject("resource3")));						// 3
			this.imageList1.Images.Add((System.Drawing.Image)(resources.GetObject("resource4")));						// 4
			this.imageList1.Images.Add((System.Drawing.Image)(resources.GetObject("resource5")));						// 5
			this.imageList1.Images.Add((System.Drawing.Image)(resources.GetObject("resource6")));						// 6
			this.imageList1.Images.Add((System.Drawing.Image)(resources.GetObject("resource7")));						// 7
			this.imageList1.Images.Add((System.Drawing.Image)(resources.GetObject("resource8")));						// 8
			this.imageList1.Images.Add((System.Drawing.Image)(resources.GetObject("resource9")));						// 9
			this.imageList1.Images.Add((System.Drawing.Image)(resources.GetObject("resource10")));						// 10
			this.imageList1.Images.Add((System.Drawing.Image)(resources.GetObject("resource11")));						// 11
			this.imageList1.Images.Add((System.Drawing.Image)(resources.GetObject("resource12")));						// 12
			this.imageList1.Images.Add((System.Drawing.Image)(resources.GetObject("resource13")));						// 13
			// Sprites
			this.imageList1.Images.Add((System.Drawing.Image)(resources.GetObject("resource14")));						// 14
			this.imageList1.Images.Add((System.Drawing.Image)(resources.GetObject("resource15")));						// 15
			this.imageList1.Images.Add((System.Drawing.Image)(resources.GetObject("resource16")));						// 16
			this.imageList1.Images.Add((System.Drawing.Image)(resources.GetObject("resource17")));						// 17
			this.imageList1.Images.Add((System.Drawing.Image)(resources.GetObject("resource18")));						// 18
			this.imageList1.Images.Add((System.Drawing.Image)(resources.GetObject("resource19")));						// 19
			this.imageList1.ImageSize = new System.Drawing.Size(25, 25);

			// sprites
			this.imageList2.Images.Add((System.Drawing.Image)(resources.GetObject("resource20")));						// 0
			this.imageList2.Images.Add((System.Drawing.Image)(resources.GetObject("resource21")));						// 1
			this.imageList2.Images.Add((System.Drawing.Image)(resources.GetObject("resource22")));						// 2
			this.imageList2.Images.Add((System.Drawing.Image)(resources.GetObject("resource23")));						// 3
			this.imageList2.Images.Add((System.Drawing.Image)(resources.GetObject("resource24")));						// 4
			this.imageList2.Images.Add((System.Drawing.Image)(resources.GetObject("resource25")));						// 5
			this.imageList2.Images.Add((System.Drawing.Image)(resources.GetObject("resource26")));						// 6
			this.imageList2.Images.Add((System.Drawing.Image)(resources.GetObject("resource27")));						// 7
			this.imageList2.Images.Add((System.Drawing.Image)(resources.GetObject("resource28")));						// 8
			this.imageList2.ImageSize = new System.Drawing.Size(9, 9);

			// titres
			this.imageList3.Images.Add((System.Drawing.Image)(resources.GetObject("resource29")));						// 0
			this.imageList3.Images.Add((System.Drawing.Image)(resources.GetObject("resource30")));						// 1
			this.imageList3.Images.Add((System.Drawing.Image)(resources.GetObject("resource31")));						// 2
			this.imageList3.ImageSize = new System.Drawing.Size(200, 34);

			// sprites 75x75
			this.imageList75x75.Images.Add((System.Drawing.Image)(resources.GetObject("resource32")));					// 0
			this.imageList75x75.ImageSize = new System.Drawing.Size(75, 75);

			// splash
			this.splashList.Images.Add((System.Drawing.Image)(resources.GetObject("resource33")));						// 0
			this.splashList.Images.Add((System.Drawing.Image)(resources.GetObject("resource34")));						// 1
			this.splashList.ImageSize = new System.Drawing.Size(225, 225);

			// fin d'ajout d'assets

			this.bmpOffscreen = new Bitmap(this.ClientSize.Width, this.ClientSize.Height); 
			this.gxOff		  = Graphics.FromImage(this.bmpOffscreen); 
			this.bmpBackground= new Bitmap(this.ClientSize.Width, this.ClientSize.Height);

			// traitement d'assets
			// ===================
			// image attributes playground bubbles + special bubbles
			this.ia = new ImageAttributes[this.imageList1.Images.Count]; 
			for (int i = 0; i < this.imageList1.Images.Count; i++)
			{ 
				// ImageList returns an Image, and copying it into a Bitmap gives access to
				// GetPixel. The top-left pixel becomes each image's transparent colour, so every
				// asset needs its background colour there.
				Bitmap oBitmap = new Bitmap(this.imageList1.Images[i]);
				lowerColor = oBitmap.GetPixel(0,0);
				oBitmap.Dispose();

				ia[i] = new ImageAttributes();
				ia[i].SetColorKey(lowerColor, lowerColor);
			}
			// The splash branch of paintBackground uses only splashList and bmpBackground, so this
			// can run before the remaining attribute arrays are built.
			modeSplash();
		
			// image attributes sprites
			this.ia9x9 = new ImageAttributes[this.imageList2.Images.Count]; 
			for (int i=0; i< imageList2.Images.Count; i++)
			{
				Bitmap oBitmap	   = new Bitmap(imageList2.Images[i]);
				lowerColor	       = oBitmap.GetPixel(0,0);
				oBitmap.Dispose();

				ia9x9[i]         = new ImageAttributes();
				ia9x9[i].SetColorKey(lowerColor, lowerColor);
			}

			// image attributes titles
			this.iaTitles = new ImageAttributes[this.imageList3.Images.Count]; 
			for (int i=0; i<imageList3.Images.Count; i++)
			{
				Bitmap oBitmap	   = new Bitmap(imageList3.Images[i]);
				lowerColor = oBitmap.GetPixel(0,0);
				oBitmap.Dispose();
				iaTitles[i] = new ImageAttributes();
				iaTitles[i].SetColorKey(lowerColor, lowerColor);
			}

			// image attributes big bubbles
			this.ia75x75 = new ImageAttributes[this.imageList75x75.Images.Count];
			for (int i=0; i<imageList75x75.Images.Count; i++)
			{
				Bitmap oBitmap	   = new Bitmap(imageList75x75.Images[i]);
				lowerColor = oBitmap.GetPixel(0,0);
				oBitmap.Dispose();
				ia75x75[i] = new ImageAttributes();
				ia75x75[i].SetColorKey(lowerColor, lowerColor);
			}
			// fin de traitement d'assets

			// charge les hi-scores depuis scores.xml
			loadScores();
			this.iSprites = 5; 
			this.x = new int[this.iSprites]; 
			this.y = new int[this.iSprites]; 
			this.dx = new int[this.iSprites]; 
			this.dy = new int[this.iSprites]; 
			for (int lp = 0; lp < this.iSprites; lp++) 			// tous les sprites pour prendre une valeur random (position du sprite)
			{ 
				// Start positions fall in 0..199 and steps in -4..5 per axis, since Next(10)
				// returns 0..9.
				x[lp] =  r.Next(200); 
				y[lp] =  r.Next(200); 
				dx[lp] = r.Next(10)-4; 
				dy[lp] = r.Next(10)-4; 
			} 
		}

		private void timer1_Tick(object sender, System.EventArgs e)
		{
			this.gameRound();
		}

		private void Form1_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Scores are written before the drawing resources are released.
			this.saveScores();

			this.bmpOffscreen.Dispose();
			this.oPen.Dispose();
			this.oBrush.Dispose(); 
		}

		/// <summary>
		/// a new game is starting
		/// </summary>
		private void menuItem7_Click(object sender, System.EventArgs e)
		{
			gameStart();
		}

		#region debug
		private void debugResolve_Click(object sender, System.EventArgs e)
		{
			// Path from (0,0) to (8,8), opposite corners of the 9x9 board, created once and
			// reused; resolve runs the whole search, while nextStep advances it by one step.
			if (this.searchPath == null)
			{
				this.searchPath = new Path(0, 0, 8, 8, this.land);
			}
			
			this.searchPath.resolve();
		}
		
		private void debugNextStep_Click(object sender, System.EventArgs e)
		{
			if (this.searchPath == null)
			{
				this.searchPath = new Path(0, 0, 8, 8, this.land);
			}
		
			this.searchPath.nextStep();
		}
		#endregion

		private void Form1_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			paintBackground();
		}

		private void paintBackground()
		{
			// hi score table is active or game is over => backbuffer is replaced with da scores
			if (this.isHiscoreTableActive || this.gameOver || this.pause)
			{
				// gxOff is pointed at the background bitmap, and the board is redrawn first so the
				// overlay sits on the current playground.
				this.gxOff = Graphics.FromImage(this.bmpBackground);
				this.updateAllBG();		// effacer la matrice du backbuffer
				// On the splash the splash image is drawn again, so no earlier table shows through.
				if (this.splash)
				{
					this.gxOff.DrawImage(this.splashList.Images[this.splashScreen], 10, 10);
				}
				this.gxRealScreen   = this.CreateGraphics();
				Rectangle copyRectangle;

				SolidBrush whiteBrush = new SolidBrush(Color.White);
				SolidBrush blackBrush = new SolidBrush(Color.Black);

				// Title images in imageList3: 2 for pause, 0 for game over, 1 for the score table.
				int imgNum	= this.pause ? 2 : this.gameOver ? 0 : 1; 

				// affiche une image : pause
				if (this.pause)
				{
					copyRectangle = new Rectangle(22, 90, 200, 34); 
					this.gxOff.DrawImage(this.imageList3.Images[imgNum], copyRectangle, 0, 0, 200, 34, GraphicsUnit.Pixel, this.iaTitles[imgNum]); 
				}
				// affiche un titre : pour les hi-scores : hi scores
				else
				{
					copyRectangle = new Rectangle(22, 40, 200, 34); 
					this.gxOff.DrawImage(this.imageList3.Images[imgNum], copyRectangle, 0, 0, 200, 34, GraphicsUnit.Pixel, this.iaTitles[imgNum]); 

					int levelNum = 0;

					// affiche pos, nom, score (à partir de la couche texte)
					for (int i = 0; i < 10; i++)
					{
						Hiscore hs = null;
					
						// The level is read from the menu checks at draw time. Switching level
						// while the table is shown repaints, so the table of the newly chosen
						// level appears.
						if (this.niveau1.Checked)
						{
							hs = (Hiscore)this.hiscores_easy[i];
							levelNum = 1;
						}
						else if (this.niveau2.Checked)
						{
							hs = (Hiscore)this.hiscores_normal[i];
							levelNum = 2;
						}
						else
						{
							hs = (Hiscore)this.hiscores_hard[i];
							levelNum = 3;
						}

						// draw in red if new score
						if (i == this.latestHiscoreIndex && levelNum == this.latestHiscoreLevel)
						{
							SolidBrush redBrush = new SolidBrush(Color.Red);
							gxOff.FillRectangle(redBrush, 40, 74 + i * 15, 155, 15);
							redBrush.Dispose();
						}

						this.gxOff.DrawImage(this.imageList2.Images[0], new Rectangle(50, 77 + i * 15, 9, 9), 0, 0, 9, 9, GraphicsUnit.Pixel, this.ia9x9[0]); 

						// Four black copies offset by one pixel in each direction, then white on
						// top, give the text an outline that stays readable over the board.
						this.gxOff.DrawString(hs.name, this.Font, blackBrush, 65, 75 + i * 15);
						this.gxOff.DrawString(hs.name, this.Font, blackBrush, 64, 74 + i * 15);
						this.gxOff.DrawString(hs.name, this.Font, blackBrush, 66, 74 + i * 15);
						this.gxOff.DrawString(hs.name, this.Font, blackBrush, 65, 73 + i * 15);
						this.gxOff.DrawString(hs.name, this.Font, whiteBrush, 65, 74 + i * 15);

						// Scores are right-aligned on x = 185 by subtracting the measured text
						// width.
						this.gxOff.DrawString(hs.score.ToString(),this.Font, blackBrush, 185 - gxOff.MeasureString(hs.score.ToString(), this.Font).Width, 75 + i * 15);
						this.gxOff.DrawString(hs.score.ToString(),this.Font, blackBrush, 184 - gxOff.MeasureString(hs.score.ToString(), this.Font).Width, 74 + i * 15);
						this.gxOff.DrawString(hs.score.ToString(),this.Font, blackBrush, 186 - gxOff.MeasureString(hs.score.ToString(), this.Font).Width, 74 + i * 15);
						this.gxOff.DrawString(hs.score.ToString(),this.Font, blackBrush, 185 - gxOff.MeasureString(hs.score.ToString(), this.Font).Width, 73 + i * 15);
						this.gxOff.DrawString(hs.score.ToString(),this.Font, whiteBrush, 185 - gxOff.MeasureString(hs.score.ToString(), this.Font).Width, 74 + i * 15);
					}
				}

				whiteBrush.Dispose();
				blackBrush.Dispose();

				this.gxRealScreen.DrawImage(this.bmpBackground, 0, 0);
				this.gxOff.Dispose(); 
				this.gxRealScreen.Dispose();
				GC.Collect();
			}
			// splash screen
			else if (this.splash)
			{ 
				this.gxOff = Graphics.FromImage(this.bmpBackground);
				this.gxRealScreen   = this.CreateGraphics();

				this.gxOff.DrawImage(this.splashList.Images[this.splashScreen], 10, 10);

				this.gxRealScreen.DrawImage(this.bmpBackground, 0, 0);
				this.gxOff.Dispose(); 
				this.gxRealScreen.Dispose();
				GC.Collect();
			}
			// update playing ground only
			else
			{
				// In play only the board is redrawn, with no overlay.
				this.updateAllBG();
				this.gxRealScreen   = this.CreateGraphics();
				this.gxRealScreen.DrawImage(this.bmpBackground, 0, 0);
				this.gxRealScreen.Dispose();
			}
		}

		/// <summary>
		/// prend le premier élément de la liste (bulle la plus proche de jouer)
		/// </summary>
		private int nextNewBubble()
		{
			// Five-slot preview queue: returns the front, shifts the rest forward and appends a
			// fresh value at slot 4, so the queue always holds five.
			int nextBubble = this.nextBubbles[0];				// keep in track first element of queue

			// "dequeue" first element
			for (int i = 0; i < 4; i++)
			{
				this.nextBubbles[i] = this.nextBubbles[i+1];
			}

			// "enqueue" a new bubble
			this.nextBubbles[4] = this.r.Next(5) + 1;

			// The order of the checks sets the odds: a demon is tried first, a bomb only if no
			// demon came up, and a bonus only if neither did. With normal settings a bomb comes up
			// with probability 7/8 × 1/20. The "> 0" guards matter because Random.Next(0) returns
			// 0, which would make a zero chance always win, so zero disables that kind.
			if (this.CHANCES_DEMON > 0 && this.r.Next(this.CHANCES_DEMON) == 0)
			{
				// demon
				this.nextBubbles[4] = BUBBLE_DEMON;
			}
			else if (this.CHANCES_BOMB > 0 && this.r.Next(this.CHANCES_BOMB) == 0)
			{
				// bomb
				this.nextBubbles[4] = BUBBLE_BOMB;
			}
			else if (this.CHANCES_BONUS > 0 && this.r.Next(this.CHANCES_BONUS) == 0)
			{
				// bonus
				this.nextBubbles[4] = BUBBLE_BONUS + this.nextBubbles[4]; 
			}

			this.drawNextBubbles();

			return nextBubble;
		}

		private void drawNextBubbles()
		{
			// redraw bubbles queue
			this.gxBackground = Graphics.FromImage(this.bmpBackground);
			for (int i = 0; i < 5; i++)
			{
				this.drawBubble(this.gxBackground, 10+i*13, 240, this.nextBubbles[i], -1);
			}
			this.gxBackground.Dispose();
		}
	
		private void gameStart()
		{
			int playground_size = 1;
			this.okBubbles = new int[6];

			// remove old sprites
			this.sprites.Clear();

			// user's choice : easy level
			if (this.niveau1.Checked)
			{
				this.difficultyLevel= 1;
				playground_size		= 5;
				this.CHANCES_DEMON	= 0;
				this.CHANCES_BOMB	= 0;
				this.nextBubbleThreshold = 10000;
				this.bubblesNeeded = 5;
			}

			// user's choice : normal level
			if (this.niveau2.Checked)
			{
				this.difficultyLevel= 2;
				playground_size		= 30;
				this.CHANCES_DEMON	= 8;
				this.CHANCES_BOMB	= 20;
				this.nextBubbleThreshold = 3000;
				this.bubblesNeeded = 5;
			}

			// user's choice : hardcore level
			if (this.niveau3.Checked)
			{
				this.difficultyLevel= 3;
				playground_size		= 45;
				this.CHANCES_DEMON	= 5;
				this.CHANCES_BOMB	= 20;
				this.nextBubbleThreshold = 2000;
				this.bubblesNeeded  = 5;
			}

			// init level
			this.land			= new Landscape(this.playground_width, this.playground_height, playground_size);
			this.bubbleInMove	= false;
			// nothing of the former game carries over: its selection and its next throw
			this.select_x		= -1;
			this.select_y		= -1;
			this.nextBubbleCounter	= 0;
			this.needBubbleIfNoScore	= false;
			this.updateAllBG();

			// init queue
			for (int i = 0; i < 5; i++)
			{
				this.nextBubbles[i] = this.r.Next(5)+1;
			}
			this.drawNextBubbles();
			this.score			= 0;
			this.pause			= false;
			this.pauseItem.Enabled = true;
			// Clearing every mode flag makes paintBackground and tap treat the board as live play.
			this.gameOver		= false;
			this.splash			= false;
			this.isHiscoreTableActive = false;
			this.timer1.Enabled	= true;
		}

		#region newBubble()
		public bool newBubble()
		{
			return this.newBubble(false, false, false, 1);
		}

		public bool newBubble(int number)
		{
			return this.newBubble(false, false, false, number);
		}

		/// <summary>
		/// generate randomly new bubbles and update playground to display them around (if free slots are available)
		/// </summary>
		public bool newBubble(bool forceDemon, bool forceBonus, bool forceBomb, int number)
		{
			bool canNewBubble = false;
			ArrayList freeSlots = new ArrayList();

			// identifier uniquement les cases libres
			for (int i = 0; i < this.land.width; i++)
			{
				for (int j = 0; j < this.land.height; j++)
				{
					if (this.land.grid[i, j] == 0)
					{
						Path.Coord c;
						c.x = i;
						c.y = j;
						freeSlots.Add(c);
					}
				}
			}
			
			// ... en nombre 'number'... (with RAND !)
			for (int a = 0; a < number; a++)
			{
				if (freeSlots.Count > 0)
				{
					// Slots are drawn at random and removed from the list, so one call never puts
					// two bubbles on the same tile. When fewer free tiles than 'number' remain,
					// only as many as fit are placed.
					int index = this.r.Next(freeSlots.Count);
					Path.Coord c = (Path.Coord)freeSlots[index];
					freeSlots.RemoveAt(index);

					// Plain bubbles and demons start with timer 0; bombs get 8000 and bonuses
					// 10000 below.
					this.land.timers[c.x, c.y]	= 0;

					int bubbleType		= this.r.Next(5)+1;

					// Forced kinds follow the same precedence: forceDemon overrides forceBomb,
					// which overrides forceBonus.
					if (forceDemon || (this.CHANCES_DEMON > 0 && this.r.Next(this.CHANCES_DEMON) == 0))	{
						// changes in being a demon
						bubbleType		= BUBBLE_DEMON;
					}
					else if (forceBomb || (this.CHANCES_BOMB > 0 && this.r.Next(this.CHANCES_BOMB) == 0))	{
						// changes in being a bomb
						bubbleType				= BUBBLE_BOMB;
						this.land.timers[c.x, c.y] = 8000;
					}
					else if (forceBonus || (this.CHANCES_BONUS > 0 && this.r.Next(this.CHANCES_BONUS) == 0))	{
						// changes in being a bonus
						bubbleType = BUBBLE_BONUS + bubbleType; 
						this.land.timers[c.x, c.y] = 10000;
					}

					// set bubble
					this.land.grid[c.x, c.y] = bubbleType; 
					updateBG(c.x, c.y); 
					canNewBubble = true;
					// do spop on bubble "insertion" in playground
					this.sparks(c);
				}
			}

			// True if at least one bubble was placed, false when the board had no free tile.
			return canNewBubble;
		}

		/// <summary>
		/// four sparks fly from the corners of a tile
		/// </summary>
		private void sparks(Path.Coord c)
		{
			sprites.Add(new Sprite(10+ c.x * 25 - 4, 10 + c.y * 25 - 4, -1, -1, 9, 9, this.imageList2.Images[2], ref this.ia9x9[2], 14, 8));
			sprites.Add(new Sprite(10+ c.x * 25 + 21, 10 + c.y * 25 - 4, 1, -1, 9, 9, this.imageList2.Images[2], ref this.ia9x9[2], 15, 8));
			sprites.Add(new Sprite(10+ c.x * 25 - 4, 10 + c.y * 25 + 21, -1, 1, 9, 9, this.imageList2.Images[2], ref this.ia9x9[2], 14, 8));
			sprites.Add(new Sprite(10+ c.x * 25 + 21, 10 + c.y * 25 + 21, 1, 1, 9, 9, this.imageList2.Images[2], ref this.ia9x9[2], 15, 8));
		}
		#endregion

		/// <summary>
		/// update playground
		/// </summary>
		private void updateAllBG()
		{
			this.gxBackground = Graphics.FromImage(this.bmpBackground);
		
			if (this.land != null)
			{
				for(int i=0; i<this.playground_width; i++)
				{
					for(int j=0; j<this.playground_height; j++)
					{
						// Tile images start at imageList1 index 9, and the bubble is drawn over
						// its tile.
						this.gxBackground.DrawImage(this.imageList1.Images[9 + this.land.tiles[i, j]], 10 + i * 25, 10 + j * 25);
						this.drawBubble(this.gxBackground, 10 + i * 25, 10 + j * 25, this.land.grid[i, j], this.land.tiles[i, j]);
					}
				}
			}
			this.gxBackground.Dispose();
		}

		/// <summary>
		/// update one tile in playground
		/// </summary>
		private void updateBG(int x, int y) 
		{   
			this.gxBackground = Graphics.FromImage(this.bmpBackground);

			// tile
			this.gxBackground.DrawImage(this.imageList1.Images[9 + this.land.tiles[x, y]], 10 + x * 25, 10 + y * 25);				 

			// bubble
			this.drawBubble(this.gxBackground, 10 + x * 25, 10 + y * 25, this.land.grid[x, y], this.land.tiles[x, y]);

			this.gxBackground.Dispose();
		}

		private void drawBubble(Graphics gx, int x, int y, int bubble, int tile)
		{
			int bubbleColor = this.getBubbleColor(bubble);
			Rectangle rect = new Rectangle(x, y, 25, 25);

			// if we have to draw something
			if (bubble > 0)
			{
				// if it is a bomb, draw it
				if (bubble == BUBBLE_BOMB || bubble == BUBBLE_BOMB_STRESSED)
				{
					gx.DrawImage(this.imageList1.Images[bubble], rect, 0, 0, 25, 25, GraphicsUnit.Pixel, this.ia[bubble]);
				}
                // if it is a demone, draw it
				else if (bubble == BUBBLE_DEMON)
				{
					gx.DrawImage(this.imageList1.Images[bubble], rect, 0, 0, 25, 25, GraphicsUnit.Pixel, this.ia[bubble]);
				}
                // else, it is a normal bubble, draw it with its color
				else
				{
					// normal bubble
					gx.DrawImage(this.imageList1.Images[bubbleColor], rect, 0, 0, 25, 25, GraphicsUnit.Pixel, this.ia[bubbleColor]);
				
					// if it is a bonus, draw it with bonus effect
					if (bubble > BUBBLE_BONUS && bubble <= BUBBLE_BONUS + 6)
					{
						gx.DrawImage(this.imageList1.Images[IMG_BONUS], rect, 0, 0, 25, 25, GraphicsUnit.Pixel, this.ia[IMG_BONUS]);
					}
					// if the tile is on its color slot, draw it with happy smiley face
					else if ((bubbleColor - 1) == tile)
					{
						gx.DrawImage(this.imageList1.Images[IMG_SMILE], rect, 0, 0, 25, 25, GraphicsUnit.Pixel, this.ia[IMG_SMILE]);
					}
				}
			}
		}


		private int getBubbleColor(int bubble)
		{
			// il nous faut la couleur de base de la bulle, pas ses propre
			// variations
            if (this.isBubbleBomb(bubble) != 0 || this.isBubbleDemon(bubble))
			{
				return 0;
			}

			// Folds a bubble value onto one of the five base colours 1..5; values 1..5 map to
			// themselves.
			return ((bubble-1) % 5)+1;
		}

		/// <summary>
		/// A bonus bubble is worth 20 points, any other bubble 1.
		/// </summary>
		private int getBubbleScore(int bubble)
		{
			if (this.isBubbleBonus(bubble))
			{
				return 20;
			}

			return 1;
		}

		/// <summary>
		/// Returns 0 for anything else, 1 for a plain bomb and 2 for a stressed one, so callers can
		/// test != 0 for either kind.
		/// </summary>
		private int isBubbleBomb(int bubble)
		{
			int r				= 0;

			switch (bubble)
			{
				case BUBBLE_BOMB:
				{
					r = 1;
					break;
				}
				case BUBBLE_BOMB_STRESSED:
				{
					r = 2;
					break;
				}
			}

			return r;
		}

		private bool isBubbleBonus(int bubble)
		{
			if (bubble > BUBBLE_BONUS && bubble <= BUBBLE_BONUS + 6)
			{
				return true;
			}

			return false;
		}

		private bool isBubbleDemon(int bubble)
		{
			if (bubble == BUBBLE_DEMON)
			{
				return true;
			}

			return false;
		}

		#region tap()
		/// <summary>
		/// a tap indicates selection
		/// </summary>
		private void tap(int x, int y)
		{
			// if we are in playground
			if (x > 10 && x < 235 && y > 10 && y < 235)
			{
				// if game is lost : switch to splash
				if (this.gameOver)
				{
					this.modeSplash();
					return;
				}

				// if scores are displayed, hide them
				if (this.isHiscoreTableActive)
				{
					this.isHiscoreTableActive = false;
					this.paintBackground();
					return;
				}

				// if se lance une partie, relancer la partie
				if (this.splash)
				{
					gameStart();
					return;
				}

				// sinon si on joue, et qu'on a cliqué qque part, relancer le jeu
				if (this.pause)
				{
					this.pause = false;
					this.gameMenu.Enabled = true;
					this.optionsMenu.Enabled = true;
					this.pauseItem.Enabled = true;
					paintBackground();
					// Restarts the round clock so the time spent paused is not measured as one
					// long round.
					this.oldTicks = Environment.TickCount;
					return;
				}

				// identifie qd on clique sur la case
				int tile_x = (x - 10) / 25;
				int tile_y = (y - 10) / 25;

				if (this.land.grid[tile_x, tile_y] == 0)
				{
					// no bubble is in move currently. Else don't start a new one
					if (!this.bubbleInMove)
					{
						// new path calcul
						this.destination_x = tile_x;
						this.destination_y = tile_y;

						// mange au bon endroit, double controle
						if (this.select_x >= 0 && this.select_y >= 0 && this.select_x < this.playground_width && this.select_y < this.playground_width 
							&& this.destination_x >= 0 && this.destination_y >= 0 && this.destination_x < this.playground_height && this.destination_y < this.playground_height 
							&& this.land.grid[this.select_x, this.select_y] > 0 && this.land.grid[this.destination_x, this.destination_y] == 0)
						{
							// set players movement have started
							this.depart_x = this.select_x;
							this.depart_y = this.select_y;
							
							// color and timer
							this.select_color = this.land.grid[this.depart_x, this.depart_y];
							this.select_timer = this.land.timers[this.depart_x, this.depart_y];

							this.searchPath = new Path(this.select_x, this.select_y, this.destination_x, this.destination_y, this.land);
							this.pathList_idx = 0;
							this.searchPath.resolve();
							GC.Collect();

							// if resolved failed (unable to find a path between source and destination), stop bubble displacement
							if (!this.searchPath.resolved)
							{
								this.bubbleInMove = false;
								// No path: a sprite rises from above the selected bubble as
								// feedback, and the bubble stays where it is.
								this.sprites.Add(new Sprite(10+ this.select_x * 25 + 10, 10 + this.select_y * 25 - 4, 0, -1, 9, 9, this.imageList2.Images[IMG_EXCLAMATION], ref this.ia9x9[IMG_EXCLAMATION], 10));
							}
							else
							{
								this.bubbleInMove = true;
							}
						}
					}
				}
				// bubble is selected
				else
				{
					this.select_x = tile_x;
					this.select_y = tile_y;
					// Any occupied tile becomes the selection, even when another bubble was
					// already selected; the effect frame is reset to -1.
					this.select_effect_frame = -1;
				}
			}
		}
		#endregion

		private void modeSplash()
		{
			this.gameOver = false;
			this.splash = true;
			this.splashTicks = -3000;
			this.splashScreen = 0;
			this.timer1.Enabled = true;
			this.pauseItem.Enabled = false;

			this.iSprites = 5; 
			this.paintBackground();
		}

		private void modeGameOver()
		{
			this.gameOver = true;
			this.splash = false;
			this.pauseItem.Enabled = false;

			this.iSprites = 0; 
			this.paintBackground();
		}

		#region Gestion hi-scores
		private void loadScores()
		{
			DataSet myDataSet = new DataSet("scoresDataSet");

			// find the file in the directory where the currently executed assembly is precent
			string s = Assembly.GetExecutingAssembly().Location;
			DataTable myTable;
			string myFile = System.IO.Path.GetDirectoryName(s) + System.IO.Path.DirectorySeparatorChar + "scores.xml";
 
			if (File.Exists (myFile))
			{
				myDataSet.ReadXml(myFile);
			
				myTable			= myDataSet.Tables["Easy"];
				this.hiscores_easy = new ArrayList();
				foreach (DataRow myRow in myTable.Rows)
				{
					// Without a schema, ReadXml infers every column as text. Hence the string cast
					// and int.Parse, even though saveScores declares score as Int32.
					this.hiscores_easy.Add(new Hiscore((string)myRow["name"], int.Parse((string)myRow["score"])));
				}

				myTable			= myDataSet.Tables["Normal"];
				this.hiscores_normal = new ArrayList();
				foreach (DataRow myRow in myTable.Rows)
				{
					this.hiscores_normal.Add(new Hiscore((string)myRow["name"], int.Parse((string)myRow["score"])));
				}

				myTable			= myDataSet.Tables["Hard"];
				this.hiscores_hard = new ArrayList();
				foreach (DataRow myRow in myTable.Rows)
				{
					this.hiscores_hard.Add(new Hiscore((string)myRow["name"], int.Parse((string)myRow["score"])));
				}
			}
			else
			{
				// No file: ten placeholder rows per level in descending order, easy 250 down to
				// 160, normal 150 to 60, hard 110 to 20. They are saved at once so the file exists
				// on the next start.
				this.hiscores_easy = new ArrayList();
				for (int i = 0; i < 10; i++)
				{
					this.hiscores_easy.Add(new Hiscore("ACE", 150 + (10 - i) * 10));
				}

				this.hiscores_normal = new ArrayList();
				for (int i = 0; i < 10; i++)
				{
					this.hiscores_normal.Add(new Hiscore("ACE", 50 + (10 - i) * 10));
				}

				this.hiscores_hard = new ArrayList();
				for (int i = 0; i < 10; i++)
				{
					this.hiscores_hard.Add(new Hiscore("ACE", 10 + (10 - i) * 10));
				}

				this.saveScores();
			}
		}

		private void saveScores()
		{
			DataSet myDataSet = null;
			try
			{
				// Rebuilds all three tables from the in-memory lists and overwrites the whole
				// file; table and column names must match those read in loadScores.
				myDataSet = new DataSet("scoresDataSet");

				// définir le fichier à enregistrer
				string s = Assembly.GetExecutingAssembly().Location;
				string myFile = System.IO.Path.GetDirectoryName(s) + System.IO.Path.DirectorySeparatorChar + "scores.xml";

				myDataSet.Tables.Add("Easy");

				// créer les colonnes
				DataTable myTable = myDataSet.Tables["Easy"];
				DataColumn myColumn;
				DataRow myRow;
				Hiscore hScore;

				myColumn = new DataColumn("name", System.Type.GetType("System.String"));
				myTable.Columns.Add(myColumn);
				myColumn = new DataColumn("score", System.Type.GetType("System.Int32"));
				myTable.Columns.Add(myColumn);

				// Ajoute les données depuis la structure en mémoire data structures
				for (int i = 0; i < this.hiscores_easy.Count; i++)
				{
					myRow = myTable.NewRow();
					hScore = (Hiscore)hiscores_easy[i];
					myRow["name"  ] = hScore.name;
					myRow["score" ] = hScore.score;

					myTable.Rows.Add(myRow);
				}

				myDataSet.Tables.Add("Normal");

				// créer les colonnes
				myTable = myDataSet.Tables["Normal"];

				myColumn = new DataColumn("name", System.Type.GetType("System.String"));
				myTable.Columns.Add(myColumn);
				myColumn = new DataColumn("score", System.Type.GetType("System.Int32"));
				myTable.Columns.Add(myColumn);

				// Ajoute les données depuis la structure en mémoire data structures
				for (int i = 0; i < this.hiscores_normal.Count; i++)
				{
					myRow = myTable.NewRow();
					hScore = (Hiscore)hiscores_normal[i];
					myRow["name"  ] = hScore.name;
					myRow["score" ] = hScore.score;

					myTable.Rows.Add(myRow);
				}

				myDataSet.Tables.Add("Hard");

				// créer les colonnes
				myTable = myDataSet.Tables["Hard"];

				myColumn = new DataColumn("name", System.Type.GetType("System.String"));
				myTable.Columns.Add(myColumn);
				myColumn = new DataColumn("score", System.Type.GetType("System.Int32"));
				myTable.Columns.Add(myColumn);

				// Ajoute les données depuis la structure en mémoire data structures
				for (int i = 0; i < this.hiscores_hard.Count; i++)
				{
					myRow = myTable.NewRow();
					hScore = (Hiscore)hiscores_hard[i];
					myRow["name"  ] = hScore.name;
					myRow["score" ] = hScore.score;

					myTable.Rows.Add(myRow);
				}

				myDataSet.WriteXml(myFile);
			}
			catch (Exception err)
			{
				// Errors are reported in a message box and not rethrown, so closing the form
				// carries on.
				MessageBox.Show("Désolé : une erreur est apparue\nErreur: " + err.Message, "Color Mag", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
			}
			finally
			{
				myDataSet.Clear();
			}
		}
		#endregion
		

		private void quitItem_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void newGameItem_Click(object sender, System.EventArgs e)
		{
			this.gameStart();
		}

		private void hiScoresItem_Click(object sender, System.EventArgs e)
		{
			this.isHiscoreTableActive = true;
			this.paintBackground();
			// Showing the table enables Reprendre as the way back from the menu; a tap on the
			// board also hides it.
			this.resumeItem.Enabled = true;
		}

		private void resumeItem_Click(object sender, System.EventArgs e)
		{
			this.resumeItem.Enabled = false;
			this.isHiscoreTableActive = false;
			this.timer1.Enabled = true;

			// The board, or on the splash the splash image, is drawn again without the table.
			this.paintBackground();
		}

		#region Difficulte
		/// <summary>
		/// user has choosen Easy mode for playing color hunt
		/// </summary>
		private void niveau1_Click(object sender, System.EventArgs e)
		{
			this.niveau1.Checked = true;
			this.niveau2.Checked = false;
			this.niveau3.Checked = false;

			if (this.isHiscoreTableActive || this.gameOver)
			{
				this.paintBackground();
			}
		}

		/// <summary>
		/// user has choosen Normal mode for playing color hunt
		/// </summary>
		private void niveau2_Click(object sender, System.EventArgs e)
		{
			this.niveau1.Checked = false;
			this.niveau2.Checked = true;
			this.niveau3.Checked = false;

			if (this.isHiscoreTableActive || this.gameOver)
			{
				this.paintBackground();
			}
		}

		/// <summary>
		/// user has chossen All in mode for playing color hunt
		/// </summary>
		private void niveau3_Click(object sender, System.EventArgs e)
		{
			this.niveau1.Checked = false;
			this.niveau2.Checked = false;
			this.niveau3.Checked = true;

			if (this.isHiscoreTableActive || this.gameOver)
			{
				this.paintBackground();
			}
		}
		#endregion

        #region Events
        private void Form1_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // touch positions : debug and create a sprite at touch position
            this.tap_debugCount	+= ((e.X - this.tap_x) * (this.tap_y - this.old_tap_y)) - ((e.Y - this.tap_y) * (this.tap_x - this.old_tap_x));
            this.old_tap_x		 = this.tap_x;
            this.old_tap_y		 = this.tap_y;

            this.tap_x			 = e.X;
            this.tap_y			 = e.Y;

            // Past +50000 the round duration display is switched on; past -50000 the path display
            // is switched on and the debug label shows. Nothing here switches either flag off
            // again.
            if (this.tap_debugCount > 50000)
            {
                this.showTicks		 = true;
                this.tap_debugCount	 = 0;
            }
            if (this.tap_debugCount < -50000)
            {
                this.showPath		 = true;
                this.tap_debugCount  = 0;
                this.labelDebug.Text = "DEBUG";
            }

            // Each pointer move leaves a 9-pixel sprite centred on the touch point, hence the -4
            // offsets.
            this.sprites.Add(new Sprite(e.X - 4, e.Y - 4, 0, 0, 9, 9, imageList2.Images[IMG_CLICK_CIRCLE], ref this.ia9x9[IMG_CLICK_CIRCLE], 2));
        }

        private void Form1_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // During play both MouseDown and MouseUp call tap, so one touch reaches tap twice.
            // Pause, the score table and game over are only left on release, since MouseDown skips
            // them.
            if (!this.pause && !this.isHiscoreTableActive && !this.gameOver)
            {
                tap(e.X, e.Y);
            }
        }

        private void Form1_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // On the splash only the press reaches tap, so release is skipped there.
            if (!this.splash)
            {
                this.tap(e.X, e.Y);
            }

            this.tap_debugCount = 0;
        }

        private void pauseItem_Click(object sender, System.EventArgs e)
        {
            // While paused, the Jeu and Options menus and the Pause item are disabled; the tap
            // that ends the pause enables them again.
            this.pauseItem.Enabled = false;

            this.gameMenu.Enabled = false;
            this.optionsMenu.Enabled = false;
            this.pause = true;
            paintBackground();
        }

        private void aboutItem_Click(object sender, System.EventArgs e)
        {
            MessageBox.Show("Color Mag par J. Syroro\nVersion BETA 0.20\n2004-2006, freeware\npelrevio.example", "A propos de Color Mag", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
        }
        #endregion
    }
}
