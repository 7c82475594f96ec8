/*
 * A stand-in for a third-party shell folder dialog that no package registry serves. It keeps only
 * the members DirSelect calls and does the real work on the framework's FolderBrowserDialog,
 * which has no edit box: ShowEditBox and ValidateEditBox are kept but have no effect.
 */
using System;
using System.Windows.Forms;

namespace vbAccelerator.Components.Shell
{
	internal sealed class FolderBrowser : IDisposable
	{
		private FolderBrowserDialog dialog = new FolderBrowserDialog();
		private bool showEditBox = false;
		private bool validateEditBox = false;

		internal string InitialPath {
			get { return dialog.SelectedPath; }
			set { dialog.SelectedPath = value; }
		}

		internal string Title {
			get { return dialog.Description; }
			set { dialog.Description = value; }
		}

		internal bool ShowEditBox {
			get { return showEditBox; }
			set { showEditBox = value; }
		}

		internal bool ValidateEditBox {
			get { return validateEditBox; }
			set { validateEditBox = value; }
		}

		internal string SelectedPath {
			get { return dialog.SelectedPath; }
		}

		internal DialogResult ShowDialog()
		{
			return dialog.ShowDialog();
		}

		internal DialogResult ShowDialog(IWin32Window owner)
		{
			return dialog.ShowDialog(owner);
		}

		public void Dispose()
		{
			dialog.Dispose();
		}
	}
}
