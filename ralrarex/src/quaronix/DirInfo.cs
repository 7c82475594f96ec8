/*
 * Static string and number helpers that format progress output.
 */
using System;
using System.IO;

namespace quaronix{		
	internal sealed class DirInfo	
	{
		private DirInfo(){}
		
		/// <summary>
		/// Takes everything from the first dot of the file name, so a.tar.gz gives .tar.gz and a
		/// name without a dot gives an empty string.
		/// </summary>
		internal static string GetSuffix(string file)
		{
			string name=Path.GetFileName(file);
			int index=name.IndexOf('.');			
			if(index<0)
				return string.Empty;
			else
				return name.Substring(index,name.Length-index);
		}
		
		/// <summary>
		/// Integer percent plus a bar of up to 50 stars; 30 of 120 gives 25% and 12 stars.
		/// </summary>
		internal static string Percent(long c, long total)
		{		
			 if(total==0)
				 return string.Empty;

			long p=c*100/total;

			int mx=50;

			int ix=(int)(p*mx/100);
			
			return " -> (" + Padd(p,2)+"%) "+new string('*',ix);			
		}

		/// <summary>
		/// Results below 0.00001, negatives included, become 0.
		/// </summary>
		internal static double  Round(double d,int how)
		{
			double ret=Math.Round(d,how);
			
			if(ret<0.00001)
				ret=0;

			return ret;
		}

		internal static string PaddR(string s,int how)
		{
			int width=how;

			if (s==null)
				return new string(' ',width);

			if(s.Length<width)
				return s+new string(' ',width-s.Length);
			else
				return s;
		}

		internal static string PaddL(string s,int how)
		{
			int width=how;

			if (s==null)
				return new string(' ',width);

			if(s.Length<width)
				return new string(' ',width-s.Length)+s;
			else
				return s;
		}

		internal static System.Text.StringBuilder Padd(long i,int pad)
		{	
			return Padd(i, pad, ' ');		
		}

		/// <summary>
		/// Pads to pad+1 characters using the digit count from Log10, so Padd(5,2) gives two spaces
		/// then 5, while 100 stays 100.
		/// </summary>
		internal static System.Text.StringBuilder Padd(long i,int pad,char c)
		{		
			System.Text.StringBuilder ret=new System.Text.StringBuilder(10);
			int l=i>0?(int)Math.Log10((double)i):0;

			if(l<pad)
				ret.Append(c,pad-l);
			
			ret.Append(i);

			return ret;
		}
	}
}
