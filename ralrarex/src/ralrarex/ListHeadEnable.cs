using System.Windows.Forms;



namespace ralrarex
{
	/// <summary>
	/// convenient way to call a ListView
	///  because it's on another thread
	/// </summary>
	internal sealed class ListHeadEnable
	{
		private ListView _l = null;
		private bool _on = false;
		internal void EnableList(Form _this, ListView l, bool on)
		{
			_l = l;
			_on = on;
			_this.Invoke(new MethodInvoker(this._EnableList));
		}
		private void _EnableList()
		{
			if (_on) _l.HeaderStyle = ColumnHeaderStyle.Clickable;
			else _l.HeaderStyle = ColumnHeaderStyle.None;
		}
	}
}
