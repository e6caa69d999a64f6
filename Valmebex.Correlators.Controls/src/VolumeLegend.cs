/*
 * Paints a noise-level legend and maps dB volumes to the matching icon from the same image list.
 * OnPaint draws a localized caption, then five icon/label pairs for bands up to 20, 21-30, 31-40,
 * 41-50 and above 50 dB, and widens the control to fit. GetImage returns icons 1 to 5 for those
 * bands, and image 0 when the value cannot be placed.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Valmebex.Correlators.Controls
{
	/// <summary>
	/// VolumeLegend
	/// </summary>
	public class VolumeLegend : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.ImageList imageList;
		/// <summary>
		/// Designer variable
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Constructor
		/// </summary>
		public VolumeLegend()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary>
		/// Dispose
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Designer Generated Code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(VolumeLegend));
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			// 
			// imageList
			// 
			this.imageList.ImageSize = ((System.Drawing.Size)(resources.GetObject("imageList.ImageSize")));
			this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
			this.imageList.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// VolumeLegend
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.Name = "VolumeLegend";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));

		}
		#endregion

		/// <summary>
		/// OnPaint
		/// </summary>
		/// <param name="e"></param>
		protected override void OnPaint(PaintEventArgs e)
		{
			int n;
			float x = 0, y = 1;
			base.OnPaint( e );
			StringFormat drawFormat = new StringFormat();
			drawFormat.Alignment = StringAlignment.Near;
			SolidBrush drawBrush = new SolidBrush( Color.Black );
			Graphics g = e.Graphics;
			string s;

			s = Language.VolumeLegend_strCriticalNoise;
			g.DrawString(s , this.Font , drawBrush , x , y , drawFormat );
			SizeF sizeF = g.MeasureString( s , this.Font );
			// Icons start where the caption ends, at offsets 0, 55, 115, 175 and 235 from it, each
			// label 15 pixels right of its icon.
			n = ( int )sizeF.Width;

			g.DrawImage( imageList.Images[ 1 ] , n , 0 );
			g.DrawString("<20dB" , this.Font , drawBrush , n+15 , y , drawFormat );

			g.DrawImage( imageList.Images[ 2 ] , n+55 , 0 );
			g.DrawString("21-30dB" , this.Font , drawBrush , n+55+15 , y , drawFormat );

			g.DrawImage( imageList.Images[ 3 ] , n+115 , 0 );
			g.DrawString("31-40dB" , this.Font , drawBrush , n+115+15 , y , drawFormat );

			g.DrawImage( imageList.Images[ 4 ] , n+175 , 0 );
			g.DrawString("41-50dB" , this.Font , drawBrush , n+175+15 , y , drawFormat );

			g.DrawImage( imageList.Images[ 5 ] , n+235 , 0 );
			g.DrawString(">50dB" , this.Font , drawBrush , n+235+15 , y , drawFormat );

			// The width covers the last label plus 45 pixels, e.g. a 100-pixel caption gives 395.
			this.Width = n+235+15+45;

			drawBrush.Dispose();
			g.Dispose();
		}

		public Image GetImage( object volume )
		{
			try
			{
				// Unboxing works only for a boxed float; any other boxed type or null throws and
				// falls back to image 0.
				return GetImage( ( float )volume );
			}
			catch
			{
				return imageList.Images[ 0 ];
			}
		}

		public Image GetImage( float volume )
		{
			try
			{
				if( volume <= 20 )
					return imageList.Images[ 1 ];
				else if( volume > 20 && volume <= 30 )
					return imageList.Images[ 2 ];
				else if( volume > 30 && volume <= 40 )
					return imageList.Images[ 3 ];
				else if( volume > 40 && volume <= 50 )
					return imageList.Images[ 4 ];
				else if( volume > 50 )
					return imageList.Images[ 5 ];
				// Reached only when no comparison holds, such as for NaN.
				return imageList.Images[ 0 ];
			}
			catch
			{
				return imageList.Images[ 0 ];
			}
		}

	}
}
