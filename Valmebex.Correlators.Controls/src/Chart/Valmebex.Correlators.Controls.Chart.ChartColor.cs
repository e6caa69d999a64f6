/*
 * Converts colors between RGB and an integer hue/luminance/saturation scale running 0 to 240,
 * keeping a Color and its HLS values together. Constructors and the Color setter fill both forms,
 * RGB input through SetHLS and HLS input through FromHLS. AddHLS shifts the stored HLS values and
 * converts back without changing the instance.
 */
using System.Drawing;
 
namespace Valmebex.Correlators.Controls.Chart
{
	/// <summary>
	/// Valmebex.Correlators.Controls.Chart.ChartColor の概要の説明です。
	/// </summary>
	public class ChartColor{
		
		private const int RGBMAX=255;
		private const int HLSMAX=240;
		private const int UNDEFINED=(HLSMAX*2/3);
		

		private Color mColor;
		private int mHue;
		private int mLum;
		private int mSat;

		public ChartColor(){}

		public ChartColor(ColorModel model,int n1,int n2,int n3){
			if(model==ColorModel.HLS){
				mColor=FromHLS(n1,n2,n3);
				mHue=n1;mLum=n2;mSat=n3;
			}
			else{
				mColor=Color.FromArgb(n1,n2,n3);
				SetHLS();
			}
		}

		public ChartColor(ColorModel model,int alpha,int n1,int n2,int n3){
			if(model==ColorModel.HLS){
				Color c=FromHLS(n1,n2,n3);
				// FromHLS yields an opaque color, so the requested alpha is put back onto its RGB
				// channels.
				mColor=Color.FromArgb(alpha,c.R,c.G,c.B);
				mHue=n1;mLum=n2;mSat=n3;
			}
			else{
				mColor=Color.FromArgb(alpha,n1,n2,n3);
				SetHLS();
			}
		}

		public ChartColor(Color color){
			mColor=color;
			SetHLS();
		}

		public ChartColor(string name){
			mColor=Color.FromName(name);
			SetHLS();
		}
		
		private void SetHLS(){
			// Degrees 0..360 and fractions 0..1 are scaled to 0..240 and truncated, e.g. a hue of
			// 180° becomes 120.
			float Hue=HLSMAX*mColor.GetHue()/360;
			mHue=(int)Hue;
			float Lum=HLSMAX*mColor.GetBrightness();
			mLum=(int)Lum;
			float Sat=HLSMAX*mColor.GetSaturation();
			mSat=(int)Sat;
		}

		/// <summary>
		/// Each sum is clamped to 0..240 rather than wrapped, and the returned color is opaque.
		/// </summary>
		public Color AddHLS(int dHue,int dLum,int dSat){
			int Hue=mHue+dHue;
			if(Hue<0)Hue=0;
			else
				if(Hue>HLSMAX)Hue=HLSMAX;
			int Lum=mLum+dLum;
			if(Lum<0)Lum=0;
			else
				if(Lum>HLSMAX)Lum=HLSMAX;
			int Sat=mSat+dSat;
			if(Sat<0)Sat=0;
			else
				if(Sat>HLSMAX)Sat=HLSMAX;
			return FromHLS(Hue,Lum,Sat);
		}
		
		/// <summary>
		/// Gives one channel's level after wrapping the hue once into range: it ramps from n1 to n2
		/// over hue 0..40, holds n2 up to 120, ramps back to n1 by 160, then holds n1; adding
		/// HLSMAX/12 before dividing by 40 rounds to nearest.
		/// </summary>
		private static int HueToRGB(int n1,int n2,int hue){
			if(hue<0)hue+=HLSMAX;
			if(hue>HLSMAX)hue-=HLSMAX;
			if(hue<(HLSMAX/6))
				return n1+((n2-n1)*hue+(HLSMAX/12))/(HLSMAX/6);
			else
				if(hue<(HLSMAX/2))
					return n2;
				else
					if(hue<UNDEFINED)
						return n1+((n2-n1)*(UNDEFINED-hue)+(HLSMAX/12))/(HLSMAX/6);
					else 
						return n1;
		}

		public static Color FromHLS(int hue,int lum,int sat){
			int r,g,b;
			if(sat==0){
				r=g=b=(lum*RGBMAX)/HLSMAX;
			}
			else{
				int ms2,ms1;
				if(lum<=(HLSMAX/2))
					ms2=((lum*(HLSMAX+sat))+(HLSMAX/2))/HLSMAX;
				else
					ms2=lum+sat-(((lum*sat)+(HLSMAX/2))/HLSMAX);
				// Example: hue 0, lum 120, sat 240 gives ms2 240 and ms1 0; red (hue 80) gets 255,
				// green gets 0, and blue (hue -80 wrapped to 160) gets 0, so the result is pure
				// red.
				ms1=2*lum-ms2;
				r=(HueToRGB(ms1,ms2,hue+(HLSMAX/3))*RGBMAX+(HLSMAX/2))/HLSMAX;
				g=(HueToRGB(ms1,ms2,hue)*RGBMAX+(HLSMAX/2))/HLSMAX;
				b=(HueToRGB(ms1,ms2,hue-(HLSMAX/3))*RGBMAX+(HLSMAX/2))/HLSMAX;
			}
			return Color.FromArgb(r,g,b);
		}
		
		#region プロパティ

		public Color Color{
			get{return mColor;}
			set{mColor=value;SetHLS();}
		}

		public int Hue{
			get{return mHue;}
		}

		public int Lum{
			get{return mLum;}
		}

		public int Sat{
			get{return mSat;}
		}

		#endregion

	}
}
