/*
 * Walks a folder tree on a background thread and drives a DAction through it. DoWork resets the
 * counters and lets OnStart veto the run, then ProcessDir recurses depth-first, calling the
 * action's hooks for each folder and for each file matching filePattern. The walk polls shouldStop
 * between steps, while Pause and Resume suspend the thread itself. EndProcessing always runs last,
 * logging the report, counters, errors and elapsed time before calling p.OnEnd.
 */
using System;
using System.IO;
using System.Collections;
using System.Management;

namespace quaronix.dirutils
{
	internal sealed class ProcessAction
	{
		DirTools p=null;
		System.Threading.Thread	   workThread=null;
		internal DirTools		   parent=null;

		/// <summary>
		/// Set by Stop on the calling thread or by the file limit, and polled by the worker; it
		/// stays true after an abort, which skips the InfoAction step.
		/// </summary>
		bool shouldStop=false;
		DAction currentAction=null;

		internal string			   filePattern="*.*";
		internal bool			   recursive=true;
		internal bool			   stopOnError=true;
		System.Collections.ArrayList errors=null;
		ProcessCounters counters=null;
		internal string	 startDir=null;
		
		/// <summary>
		/// While false, folders created after the run started are skipped instead of walked.
		/// </summary>
		bool processNewDirs=false;

		/// <summary>
		/// Error count at the last lazy status update; starting at -1 makes the first lazy call
		/// report.
		/// </summary>
		int lastErrCount=-1;

		internal ProcessAction(DirTools p)
		{
			this.p=p;
		}

		internal DAction Action
		{
			set{currentAction=value;}
			get{return currentAction;}
		}

		/// <summary>
		/// Aborts and waits for any running walk first, so one walk runs at a time.
		/// </summary>
		internal void Start()
		{
			if(workThread!=null)
				Stop();
			
			shouldStop=false;
			workThread=new System.Threading.Thread(new System.Threading.ThreadStart(DoWork));
			workThread.IsBackground=true;
			workThread.Start();
		}

		/// <summary>
		/// Flags both this instance and the action, then blocks until the worker returns.
		/// </summary>
		internal void Stop()
		{
			if(workThread==null)
				return;
				
			if(!workThread.IsAlive)
			{
				workThread=null;
				return;
			}

			try
			{
				Log("# User requested abort! Please wait ...");
				shouldStop=true;
				currentAction.shouldStop=true;							
				if((workThread.ThreadState & System.Threading.ThreadState.Suspended)!=0)
					workThread.Resume();
				workThread.Join();			
			}
			catch{}
			finally
			{
				workThread=null;
			}
		}

		internal void Pause()
		{
			if(workThread==null)
				return;
				
			if(!workThread.IsAlive)
			{
				workThread=null;
				return;
			}

			try
			{
				workThread.Suspend();			
			}
			catch{}
		}

		internal void Resume()
		{
			if(workThread==null)
				return;
				
			if(!workThread.IsAlive)
			{
				workThread=null;
				return;
			}
			try
			{
				workThread.Resume();			
			}
			catch{}
		}

		/// <summary>
		/// Any exception escaping the walk, including the one HandleError throws under stopOnError,
		/// ends in the empty catch, and finally still runs EndProcessing.
		/// </summary>
		void DoWork()
		{
			try
			{
				if(Action==null)
					return;

				currentAction.ProcessAction=this;
				
				StartProcessing();

				DirectoryInfo dir=new DirectoryInfo(startDir);

				// A false return ends the run before any folder is visited.
				if(!currentAction.OnStart(dir))
					return;

				startDir=dir.FullName;

				if(shouldStop)
					return;

				ProcessDir(dir);
			}
			catch{}
			finally
			{
				EndProcessing();
			}
		}

		void StartProcessing()
		{
			counters=new ProcessCounters();
			counters.startTime=DateTime.Now.Ticks;
			
			if(errors!=null)
				errors.Clear();
			errors=new ArrayList();
		}

		void EndProcessing()
		{
			try
			{
				string s=currentAction.GetReport(startDir);
				if(s!=null)
					Log(s);
				LogStatus();
				PrintErrors();
				if(!shouldStop && currentAction is InfoAction && parent!=null)
					parent.Invoke(new System.Windows.Forms.MethodInvoker(((InfoAction)currentAction).OpenFileWiper));
				
				Log("\r\n! Done! Processed: "+counters.pfiles+" of "+counters.files+" file(s). File pattern: "+filePattern);
				PrintTime();
			}
			catch{}
			finally
			{
				try
				{
					if(p!=null)
						p.OnEnd();
				}
				catch{}
			}
		}

		void PrintTime()
		{
			string s=string.Empty;
			s=MakeTime(DateTime.Now.Ticks-counters.startTime);
			Log("! Time: "+s);
		}

		/// <summary>
		/// TimeSpan.Hours excludes whole days, and milliseconds are zero-padded to three digits, so
		/// 65,042 ms gives 00:01:05.042.
		/// </summary>
		internal static string MakeTime(long dtime)
		{
			string ret=string.Empty;

			TimeSpan ts=new TimeSpan(dtime);
			
			if(ts.Hours<10)
					ret+="0";
			ret+=ts.Hours.ToString();
			ret+=":";

			if(ts.Minutes<10)
				ret+="0";
			ret+=ts.Minutes.ToString();
			ret+=":";

			if(ts.Seconds<10)
					ret+="0";
			ret+=ts.Seconds.ToString();
			ret+="."+ts.Milliseconds.ToString("000");

			return ret;
		}	
		
		void PrintErrors()
		{
			if(errors==null)
				return;
			if(errors.Count<=0)
				return;
			Log("\r\n# Errors: "+errors.Count+"\r\n");
			for(int i=0;i<errors.Count;i++)
			{
				Log("! "+(string)errors[i]);
			}
		}

		void ProcessDir(DirectoryInfo dir)
		{
			if(dir==null)
				return;

			if(shouldStop)
				return;

			if(!processNewDirs)
			{
				if(dir.CreationTime.Ticks > counters.startTime)
				{
					Log("# skipped (creation time is newer than when started) "+dir);
					return;
				}
			}

			// True only when no file here matched filePattern; if there are no subfolders either,
			// it triggers OnNoFileDir.
			bool processSubDir=false;

			try
			{
				if(!System.Threading.Thread.CurrentThread.IsAlive)
					return;
				
				counters.dirs++;
				LogStatus();
				currentAction.OnNewDir(dir);
			}
			catch(Exception ex)
			{
				HandleError(dir.FullName,ex.Message);
			}

			FileInfo[] files=null;
			try
			{
				files=dir.GetFiles(filePattern);
			}
			catch(Exception ex)
			{
				// a folder that cannot be listed is reported and skipped, not taken for an empty one
				HandleError(dir.FullName,ex.Message);
				return;
			}
				
			try
			{
				currentAction.OnFiles(dir,files);
			}
			catch(Exception ex)
			{
				HandleError(dir.FullName,ex.Message);
			}
			
			if(files!=null && files.Length>0)
			{
				for(int i=0;i<files.Length;i++)
				{
					if(shouldStop)
						return;
					try
					{
						if(!System.Threading.Thread.CurrentThread.IsAlive)
							return;
						counters.files++;

						// Once more than ten files are counted while ralrarex.Create.listWidth
						// is under 200, the walk is flagged to stop and the GetMessage text is
						// reported; the current file still goes to the action unless stopOnError
						// makes HandleError throw.
						if((ralrarex.Create.listWidth<200) && (counters.files>10))
						{
							if(shouldStop)
								return;
							shouldStop=true;
							HandleError("",ralrarex.Utils.GetMessage(null));
						}

						if(currentAction.ProcessFile(dir,files[i]))					
							counters.pfiles++;
						
						LogStatus(true);
					}
					catch(Exception ex)
					{
						// Under stopOnError this throws again from inside the catch, unwinding
						// every recursion level up to DoWork.
						HandleError(files[i].FullName,ex.Message);
						if(shouldStop)
							return;
					}
				}
			}
			else
				processSubDir=true;

			files=null;

			if(recursive)
			{
				if(shouldStop)
					return;

				DirectoryInfo[] dirs=null;
				try
				{
					dirs=dir.GetDirectories();
				}
				catch(Exception ex)
				{
					HandleError(dir.FullName,ex.Message);
					processSubDir=false;
				}

				try
				{
					currentAction.OnSubDirs(dir,dirs);
				}
				catch(Exception ex)
				{
					HandleError(dir.FullName,ex.Message);
				}
				
				if(dirs!=null && dirs.Length>0)//if there are sub folders
				{
					if(shouldStop)
						return;
					
					for(int i=0;i<dirs.Length;i++)
					{
						if(!System.Threading.Thread.CurrentThread.IsAlive)
							return;

						ProcessDir(dirs[i]);
					}
				}
				else//no sub folders
				{
					if(processSubDir)//no files in this folder
					{
						try
						{
							if(!System.Threading.Thread.CurrentThread.IsAlive)
								return;
							currentAction.OnNoFileDir(dir);
						}
						catch(Exception ex)
						{
							HandleError(dir.FullName,ex.Message);
						}
					}
				}
				dirs=null;
			}

			try
			{
				// Runs after all subfolders, so a folder is closed after its descendants; an early
				// return on shouldStop skips it.
				currentAction.OnEndDir(dir);
			}
			catch(Exception ex)
			{
				HandleError(dir.FullName,ex.Message);
			}

		}

		FileInfo[] NumericSort(DirectoryInfo dir,FileInfo[] files)
		{
			return files;			
		}

		/// <summary>
		/// Abort messages are dropped. Other errors go to parent.LogCol and, under stopOnError, are
		/// thrown instead of stored, so errors fills only when stopOnError is false.
		/// </summary>
		void HandleError(string source,string message)
		{
			if(ralrarex.Utils.IsAbortMsg(message))
				return;
			parent.LogCol("# Error: "+source+" -> "+message);
			if(stopOnError)
				throw new Exception(message);

			if(errors!=null)
				errors.Add(source+" -> "+message);
		}	

		void LogStatus()
		{
			LogStatus(false);
		}

		/// <summary>
		/// A lazy call sends the status line only when the error count differs from lastErrCount.
		/// </summary>
		void LogStatus(bool lazy)
		{
			if(lazy)
			{
				if(errors==null)
					return;
				if(errors.Count==lastErrCount)
					return;
				if(errors!=null)
					lastErrCount=errors.Count;
			}

			string message="[Dirs:"+counters.dirs+"] [Files: "+counters.files+"] [Processed: "+counters.pfiles+"]";

			if(errors!=null)
				message+=" [Errors: "+errors.Count+"]";
			
			if(this.currentAction!=null)
				message+=" "+currentAction.GetStatus();
										
			if(p!=null)
				p.LogStatus(message);
		}

		void Log(string s)
		{
			if(p!=null)
			{
				p.Log(s);
			}
		}

		/// <summary>
		/// Tries the name as given, then inserts -r1, -r2 and so on before the suffix from
		/// GetFileSuffix until the path is free; with suffix .txt and existing x.txt and x-r1.txt,
		/// it returns x-r2.txt in dir.
		/// </summary>
		internal static string GetUniqueName(string dir,string name)
		{
			int ii=0;
			string file=string.Empty;
			string suffix=ralrarex.DirUtils.GetFileSuffix(name);

			if(suffix==null)
				suffix=string.Empty;
			
			name=name.Substring(0,name.Length-suffix.Length);//name w/o suffix

			do
			{
				file=Path.Combine(dir,name + (ii>0?"-r"+ii.ToString():string.Empty)+suffix);
				ii++;
			}
			while(File.Exists(file));
			
			return file;
		}

		private class ProcessCounters
		{			
			internal int dirs=0;
			internal int files=0;
			internal int pfiles=0;
			internal long startTime=0;
		}
	}
}
