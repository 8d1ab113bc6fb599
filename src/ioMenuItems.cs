/*
 * Turns Windows Forms menus into owner-drawn menus whose look is set by markers inside each item's
 * Text. The constructors set OwnerDraw and attach OnMeasureItem and OnDrawItem to the items of a
 * ContextMenu or MainMenu down to three levels, or to the direct children of one MenuItem.
 * OnMeasureItem sizes an item from its raw text. OnDrawItem strips the markers and paints the
 * item: "-" separator, "x" close bar, "$NN" icon index, ">" group, "<" header, and a trailing
 * "(...)" shortcut. The font field is shared state that every draw call rewrites.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace or
{
	////// Summary description for Menues.
	///
	public class ioMenuItems
	{
		
		ImageList il;
		
		/// <summary>
		/// Images looked up by the two-digit number after "$" in an item's text; set by the
		/// ContextMenu and MainMenu constructors, while the MenuItem constructor leaves it as the
		/// empty array.
		/// </summary>
		Image[] icons = new Image[0];
		/// <summary>
		/// Current text font, reassigned at the start of every OnDrawItem call to fontDefault or
		/// fontNormal depending on DefaultItem.
		/// </summary>
		Font font = new Font("Verdana", 8);
		Font fontNormal = new Font("Verdana", 8,FontStyle.Regular);
		Font fontDefault = new Font("Verdana", 8,FontStyle.Bold);
		/// <summary>
		/// Used with brushFontRed for the shortcut text taken from the "(...)" suffix.
		/// </summary>
		Font fontRed = new Font("Verdana", 7,FontStyle.Regular);
		/// <summary>
		/// Used with brushFontGroup for header items marked with "&lt;".
		/// </summary>
		Font fontGroup = new Font("Verdana", 6,FontStyle.Bold);
		
		
		
		SolidBrush brushFontSel = new SolidBrush(Color.Black);
		SolidBrush brushFont = new SolidBrush(Color.DimGray);
		SolidBrush brushFontRed = new SolidBrush(Color.Red);
		SolidBrush brushFontGroup = new SolidBrush(Color.White);
		SolidBrush brushGroup = new SolidBrush(Color.LightSteelBlue);
		/// <summary>
		/// Draws the one-pixel line for "-" items, which OnMeasureItem makes one pixel high.
		/// </summary>
		Pen penSeperator = new Pen(new SolidBrush(Color.LightSteelBlue),1);
		
		/// Constructor
		public ioMenuItems(System.Windows.Forms.ContextMenu  cntxMnu,Image[] _icons)
		{

			Console.WriteLine("init io menu");
			icons = _icons;
			// Items nested below the third level keep system drawing. Handlers are added with +=,
			// so wrapping the same menu twice attaches them twice.
			for(int i=0; i<cntxMnu.MenuItems.Count; i++)
			{
				cntxMnu.MenuItems[i].OwnerDraw = true;						
				cntxMnu.MenuItems[i].MeasureItem +=new MeasureItemEventHandler(OnMeasureItem);
				cntxMnu.MenuItems[i].DrawItem +=new DrawItemEventHandler(OnDrawItem);


				if (cntxMnu.MenuItems[i].IsParent == true)
				{
					for(int j=0;j <cntxMnu.MenuItems[i].MenuItems.Count;j++)
					{		
						cntxMnu.MenuItems[i].MenuItems[j].OwnerDraw = true;						
						cntxMnu.MenuItems[i].MenuItems[j].MeasureItem +=new MeasureItemEventHandler(OnMeasureItem);
						cntxMnu.MenuItems[i].MenuItems[j].DrawItem +=new DrawItemEventHandler(OnDrawItem);
					
						if (cntxMnu.MenuItems[i].MenuItems[j].IsParent == true)
						{
							for(int k=0;k <cntxMnu.MenuItems[i].MenuItems[j].MenuItems.Count;k++)
							{		
								cntxMnu.MenuItems[i].MenuItems[j].MenuItems[k].OwnerDraw = true;						
								cntxMnu.MenuItems[i].MenuItems[j].MenuItems[k].MeasureItem +=new MeasureItemEventHandler(OnMeasureItem);
								cntxMnu.MenuItems[i].MenuItems[j].MenuItems[k].DrawItem +=new DrawItemEventHandler(OnDrawItem);
							}
						}
					}
				}
			}
		}

		public ioMenuItems(System.Windows.Forms.MainMenu  cntxMnu,Image[] _icons)
		{

			Console.WriteLine("init io menu");
			icons = _icons;
			// Same three-level walk as the ContextMenu constructor, over a MainMenu.
			for(int i=0; i<cntxMnu.MenuItems.Count; i++)
			{
				cntxMnu.MenuItems[i].OwnerDraw = true;						
				cntxMnu.MenuItems[i].MeasureItem +=new MeasureItemEventHandler(OnMeasureItem);
				cntxMnu.MenuItems[i].DrawItem +=new DrawItemEventHandler(OnDrawItem);


				if (cntxMnu.MenuItems[i].IsParent == true)
				{
					for(int j=0;j <cntxMnu.MenuItems[i].MenuItems.Count;j++)
					{		
						cntxMnu.MenuItems[i].MenuItems[j].OwnerDraw = true;						
						cntxMnu.MenuItems[i].MenuItems[j].MeasureItem +=new MeasureItemEventHandler(OnMeasureItem);
						cntxMnu.MenuItems[i].MenuItems[j].DrawItem +=new DrawItemEventHandler(OnDrawItem);
					
						if (cntxMnu.MenuItems[i].MenuItems[j].IsParent == true)
						{
							for(int k=0;k <cntxMnu.MenuItems[i].MenuItems[j].MenuItems.Count;k++)
							{		
								cntxMnu.MenuItems[i].MenuItems[j].MenuItems[k].OwnerDraw = true;						
								cntxMnu.MenuItems[i].MenuItems[j].MenuItems[k].MeasureItem +=new MeasureItemEventHandler(OnMeasureItem);
								cntxMnu.MenuItems[i].MenuItems[j].MenuItems[k].DrawItem +=new DrawItemEventHandler(OnDrawItem);
							}
						}
					}
				}
			}
		}
		
		
		
		public ioMenuItems(System.Windows.Forms.MenuItem  cntxMnu)
		{
			Console.WriteLine("init io menu");
			// Wraps only the immediate children and sets no icons.
			for(int i=0; i<cntxMnu.MenuItems.Count; i++)
			{
				cntxMnu.MenuItems[i].OwnerDraw = true;						
				cntxMnu.MenuItems[i].MeasureItem +=new MeasureItemEventHandler(OnMeasureItem);
				cntxMnu.MenuItems[i].DrawItem +=new DrawItemEventHandler(OnDrawItem);
			}
		}

		public void OnDrawItem(object sender,DrawItemEventArgs e )
		{
			// The sender must be a MenuItem, or this cast throws.
			System.Windows.Forms.MenuItem item = (System.Windows.Forms.MenuItem) sender;
			if (item.DefaultItem==true){font=fontDefault;}else{font=fontNormal;}
			
			e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
			
			System.Drawing.Font mFont =  System.Windows.Forms.SystemInformation.MenuFont;
			SolidBrush b=null;
			string text = item.Text;
			string shortcuttext="";
			Image icon = null;
			bool bSel=false;
			bool bSeperator=false;
			bool bClose=false;
			bool bGroup=false;
			bool bHeader=false;




			if (item.Text == "-"){bSeperator=true;}
			if (item.Text == "x"){bClose=true;}

			// Markers are stripped in the order "$", ">", "<", so "$03>Tools" yields icon 3 and a
			// group item, while ">$03Tools" would leave "$03" in the text. The two characters
			// after "$" must parse as an integer.
			if (text.StartsWith("$"))
			{
				icon = icons[Convert.ToInt32(text.Substring(1,2))];
				text = text.Substring(3,text.Length-3);
			}
			if (text.StartsWith(">"))
			{
				bGroup=true;
				text = text.Substring(1,text.Length-1);
			}
			if (text.StartsWith("<"))
			{
				bHeader=true;
				text = text.Substring(1,text.Length-1);
			}
			// Example: "Tools(Ctrl+T)" has "(" at 5 and length 13, giving shortcut length
			// 13-5-2=6, "Ctrl+T", and text "Tools". The last character is assumed to be ")".
			if (text.IndexOf("(",0,text.Length) != -1)
			{
				int shortindex = text.IndexOf("(",0,text.Length);
				shortcuttext = text.Substring(shortindex+1,text.Length-shortindex-2);
				text = text.Substring(0,shortindex);
			}
				
			// The six leading spaces leave room for the 14-pixel icon drawn at Left+4.
			text = "      " + text;
			
				
			// The close bar draws the head and title images and an 11x11 close glyph at the right
			// edge, then returns before any other painting.
			if (bClose)
			{
				e.Graphics.FillRectangle(new SolidBrush(System.Drawing.SystemColors.Menu), e.Bounds);
				e.Graphics.DrawImage(FormMain.iconProvider.imgHead,e.Bounds);
				e.Graphics.DrawImageUnscaled(FormMain.iconProvider.imgTitle,2,0);

				if ((e.State & DrawItemState.Selected) != 0)
				{
					e.Graphics.DrawImage(FormMain.iconProvider.imgCloseOver,e.Bounds.Width-11,0,11,11);
					return;
				}
				else
				{
					e.Graphics.DrawImage(FormMain.iconProvider.imgClose,e.Bounds.Width-11,0,11,11);
					return;
				}
			}

				  
			if (bHeader)
			{
				b = new SolidBrush(Color.LightSteelBlue);
			}
			else
			{
				// Because the else-if chain hangs off the HotLight test, b stays translucent blue
				// only for hot-lit items; items that are only selected set bSel but get the parent
				// or menu colour.
				if ((e.State & DrawItemState.Selected) != 0)
				{
						
					b = new SolidBrush(Color.FromArgb(100,0,0,255));
					bSel=true;
				}
				if ((e.State & DrawItemState.HotLight) != 0)
				{
					b = new SolidBrush(Color.FromArgb(100,0,0,255));
					bSel=true;
				}
				else if (item.IsParent==true)
				{
							
					b = new SolidBrush(Color.FromArgb(250,250,255));
				}
				else
				{
					b = new SolidBrush(SystemColors.Menu);
				}
			}
			// This text is painted before the background step that follows.
			if (bSel ==true &&item.Enabled)
			{
				 
				e.Graphics.DrawString(text, font,brushFontSel, e.Bounds.Left,  e.Bounds.Top+2);
				if (shortcuttext.Length>0)
				{
					// Shortcuts sit at a fixed 85 pixels from the left edge, whatever the item
					// text's length.
					e.Graphics.DrawString(shortcuttext, fontRed,brushFontRed, e.Bounds.Left + 85,  e.Bounds.Top+2);
				}
			}

				    

			// A " " spacer item is filled with b even when selected, instead of the imgSel image.
			if (bSel ==true&&item.Text !=" " )
			{
				e.Graphics.DrawImage(FormMain.iconProvider.imgSel,e.Bounds);

			}else
			{
				e.Graphics.FillRectangle(b, e.Bounds);

			}
			// Group items get one-pixel vertical borders on both sides.
			if (bGroup)
			{


				e.Graphics.FillRectangle(brushGroup, e.Bounds.Left, e.Bounds.Top, 1, e.Bounds.Bottom - e.Bounds.Top);		
						
				e.Graphics.FillRectangle(brushGroup, e.Bounds.Right -1 , e.Bounds.Top, 1, e.Bounds.Bottom - e.Bounds.Top);

			}
				
				  
					
						
			if (bSeperator)
			{
				e.Graphics.DrawLine(penSeperator, new Point(e.Bounds.Left, e.Bounds.Top),new Point(e.Bounds.Right, e.Bounds.Top));						
			}
			else
			{
				// Disabled items get no text here; OnMeasureItem also gives them height 0.
				if (bSel == false&&item.Enabled)
				{
				 
					e.Graphics.DrawString(text, font,brushFont, e.Bounds.Left,  e.Bounds.Top+2);
					if (shortcuttext.Length>0)
					{
						e.Graphics.DrawString(shortcuttext, fontRed,brushFontRed, e.Bounds.Left + 85,  e.Bounds.Top+2);
					
					}
				}

				if (bHeader)
				{
					// Header text is shifted 15 pixels left, absorbing most of the six leading
					// spaces.
					e.Graphics.DrawString(text, fontGroup,brushFontGroup, e.Bounds.Left-15,  e.Bounds.Top);
				}
						
					
			}

			// The icon is drawn last, over the background and text, scaled to 14x14.
			if (icon != null)
			{
				e.Graphics.DrawImage(icon,e.Bounds.Left+4,e.Bounds.Top+2,14,14);
			}
			b.Dispose();
			
		}
		
		public void OnMeasureItem(object sender, MeasureItemEventArgs e )
		{
			System.Windows.Forms.MenuItem item = (System.Windows.Forms.MenuItem) sender;
			
			// Width comes from the raw text, markers included, at 6 pixels per character plus 30.
			// "Tools(Ctrl+T)" gives 13*6+30=108, then 73 after the shortcut deduction.
			e.ItemWidth = item.Text.Length*6+30;
			int shortindex = item.Text.IndexOf("(",0,item.Text.Length);
			if (shortindex !=-1)
			{
				e.ItemWidth = e.ItemWidth -35;
			}
            
			// The tests run in this order, so a hidden or disabled "-", "x" or "<" item still
			// keeps its height. Other items are 0 when hidden or disabled, else 21.
			if (item.Text == "-"){e.ItemHeight = 1;}else if (item.Text == "x"){e.ItemHeight = 15;}else if (item.Text.StartsWith("<")){e.ItemHeight = 10;}else if (item.Visible==false){e.ItemHeight = 0;}else if (item.Enabled==false){e.ItemHeight = 0;}else{e.ItemHeight = 21;}
			
			// A " " spacer is set to 10 last, overriding the hidden and disabled cases.
			if (item.Text == " "){e.ItemHeight = 10;}
			
		}
		
		
		
		
	}
}
