/*
 * Base class for the pluggable actions. ProcessAction calls OnStart once, then for each folder
 * OnNewDir, OnFiles, ProcessFile for each file, OnSubDirs, OnNoFileDir for empty leaf folders and
 * OnEndDir, and finally GetReport; GetStatus is appended to each status line.
 */
using System.IO;

namespace quaronix.dirutils
{
	public abstract class DAction
	{		
		DirTools p=null;					
		ProcessAction pa=null;

		internal DirTools ParentForm
		{
			get{return p;}
			set{p=value;}
		}

		internal ProcessAction ProcessAction
		{
			get{return pa;}
			set{pa=value;}
		}

		/// <summary>
		/// Set by ProcessAction.Stop so that a long-running hook can end early.
		/// </summary>
		internal bool shouldStop=false;

		public void Log(string s)
		{
			if(p!=null)
				p.Log(s);
		}

		public void Log2(string s)
		{
			if(p!=null)
				p.Log2(s);
		}

		internal DAction()
		{}

		public virtual string GetStatus()
		{
			return string.Empty;
		}

		public virtual string GetReport(string dir)
		{
			return null;
		}

		public virtual void ValidateData()
		{
		}

		public virtual bool OnStart(DirectoryInfo dir)
		{
			return true;
		}
		
		public virtual void OnNewDir(DirectoryInfo dir)
		{}

		public virtual void OnEndDir(DirectoryInfo dir)
		{}

		public virtual void OnNoFileDir(DirectoryInfo dir)
		{}
		
		public virtual void OnFiles(DirectoryInfo dir,FileInfo[] files)
		{}

		public virtual void OnSubDirs(DirectoryInfo dir,DirectoryInfo[] files)
		{}

		/// <summary>
		/// Return true to have the file counted as processed.
		/// </summary>
		public virtual bool ProcessFile(DirectoryInfo dir,FileInfo file)
		{
			return false;
		}
	}
}
