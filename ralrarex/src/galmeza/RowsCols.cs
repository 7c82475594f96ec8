/*
 * Asks for the puzzle layout before a board is drawn: zoom, piece size, rows and columns, each kept
 * within the limits GameModel gives for the others. The dialog changes the game's model directly;
 * on Cancel the caller restores the saved model state. Fit picks the zoom that fits the board into
 * the game panel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace galmeza
{
	public sealed class RowsCols : Form
	{
		private NumericUpDown numZoom;
		private NumericUpDown numSize;
		private NumericUpDown numRows;
		private NumericUpDown numCols;
		private Label lblPieces;
		private Button btnFit;
		private Button btnOk;
		private Button btnCancel;
		private GameModel model = null;
		private Panel panel = null;
		// set while the controls are refreshed from the model
		private bool busy = false;

		public RowsCols()
		{
			InitializeComponent();
			this.Icon = ralrarex.Utils.mainForm.Icon;
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			this.numZoom = AddNum("Zoom (%)", 8);
			this.numSize = AddNum("Piece size (pixels)", 34);
			this.numRows = AddNum("Rows", 60);
			this.numCols = AddNum("Columns", 86);

			this.btnFit = new Button();
			this.btnFit.FlatStyle = FlatStyle.Flat;
			this.btnFit.Location = new Point(192, 7);
			this.btnFit.Size = new Size(40, 22);
			this.btnFit.Text = "Fit";
			this.btnFit.Click += new EventHandler(this.btnFit_Click);

			this.lblPieces = new Label();
			this.lblPieces.Location = new Point(8, 116);
			this.lblPieces.Size = new Size(224, 16);

			this.btnOk = new Button();
			this.btnOk.DialogResult = DialogResult.OK;
			this.btnOk.FlatStyle = FlatStyle.Flat;
			this.btnOk.Location = new Point(96, 140);
			this.btnOk.Size = new Size(64, 23);
			this.btnOk.Text = "OK";

			this.btnCancel = new Button();
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.FlatStyle = FlatStyle.Flat;
			this.btnCancel.Location = new Point(168, 140);
			this.btnCancel.Size = new Size(64, 23);
			this.btnCancel.Text = "Cancel";

			this.Controls.AddRange(new Control[] { this.btnFit, this.lblPieces, this.btnOk, this.btnCancel });
			this.AcceptButton = this.btnOk;
			this.CancelButton = this.btnCancel;
			this.BackColor = Color.FromArgb(192, 192, 255);
			this.ClientSize = new Size(240, 172);
			this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Puzzle Rows / Columns";
			this.ResumeLayout(false);
		}

		private NumericUpDown AddNum(string text, int y)
		{
			Label l = new Label();
			l.Location = new Point(8, y + 4);
			l.Size = new Size(120, 16);
			l.Text = text;
			NumericUpDown n = new NumericUpDown();
			n.Location = new Point(128, y);
			n.Size = new Size(56, 20);
			n.ValueChanged += new EventHandler(this.num_ValueChanged);
			this.Controls.Add(l);
			this.Controls.Add(n);
			return n;
		}

		public DialogResult ShowRC(IWin32Window owner, PuzzleGame game, Panel panel)
		{
			this.model = game.GameModel;
			this.panel = panel;
			ShowModel();
			return this.ShowDialog(owner);
		}

		private void ShowModel()
		{
			busy = true;
			SetNum(numZoom, model.GetMinZoom(), model.GetMaxZoom(), model.Zoom);
			SetNum(numSize, model.GetMinPuzzleSize(), model.GetMaxPuzzleSize(), model.PuzzleSize);
			SetNum(numRows, model.GetMinRows(), model.GetMaxRows(), model.Rows);
			SetNum(numCols, model.GetMinCols(), model.GetMaxCols(), model.Cols);
			lblPieces.Text = "Pieces: " + model.GetPiecesCount() + "   Board: " + model.GetZWidth() + " x " + model.GetZHeight();
			busy = false;
		}

		private static void SetNum(NumericUpDown n, int min, int max, int val)
		{
			n.Minimum = min;
			n.Maximum = Math.Max(min, max);
			n.Value = Math.Max(n.Minimum, Math.Min(n.Maximum, val));
		}

		/// <summary>
		/// Zoom and piece size reset rows and columns to the most that fit (GameModel cascade).
		/// </summary>
		private void num_ValueChanged(object sender, EventArgs e)
		{
			if (busy)
				return;
			int v = (int)((NumericUpDown)sender).Value;
			if (sender == numZoom)
				model.Zoom = v;
			else if (sender == numSize)
				model.PuzzleSize = v;
			else if (sender == numRows)
				model.Rows = v;
			else
				model.Cols = v;
			ShowModel();
		}

		private void btnFit_Click(object sender, EventArgs e)
		{
			model.Zoom = model.GetZoomFit(panel.ClientSize.Width, panel.ClientSize.Height);
			ShowModel();
		}
	}
}
