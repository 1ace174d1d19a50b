/*
 * Defines a composite control that edits one bounded number. It shows an icon, a description
 * label, a text box and a unit label inside a group box. Keystrokes are filtered to digits,
 * control characters and a single decimal point. Each text change is clamped to [Min, Max] and
 * then reported through ValueChanged. Validation rewrites the text to one decimal place. All
 * parsing and formatting use the invariant culture, so "." is always the decimal separator.
 */
namespace BelneVel.CheckingPosCorrection.Controls
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;



	public delegate void ValueChangedDelegate(object sender, ValueChangedEventArgs e);
	/// <summary>
	/// Carries the text exactly as it stands in the box together with its parsed value, so
	/// subscribers need not parse the text again.
	/// </summary>
	public class ValueChangedEventArgs {
		private string newValueString;
		private double newValueDouble;
		public ValueChangedEventArgs(string newValueString, double newValueDouble) {
			this.newValueDouble = newValueDouble;
			this.newValueString = newValueString;
		}
		public string NewStringValue {
			get {
				return newValueString;
			}
		}
		public double NewRealValue {
			get {
				return newValueDouble;
			}
		}
	}

	public class UserControl1 : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.GroupBox groupBoxPosCorr;
		private System.Windows.Forms.TextBox textBoxLimit;
		private System.Windows.Forms.Label labelUnit;
		private System.Windows.Forms.Label labelExtAx;
		private System.Windows.Forms.ImageList imageList1;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		private const string mmUnit = "mm";
		private const string degUnit = "deg";

		public event ValueChangedDelegate ValueChanged;

		/// <summary>
		/// The default range is 0 to 100. Changing Min or Max does not recheck the current text;
		/// the new range applies from the next text change or validation.
		/// </summary>
		private double minValue=0;
		private double maxValue=100.0;

		public UserControl1()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(UserControl1));
			this.groupBoxPosCorr = new System.Windows.Forms.GroupBox();
			this.labelExtAx = new System.Windows.Forms.Label();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.textBoxLimit = new System.Windows.Forms.TextBox();
			this.labelUnit = new System.Windows.Forms.Label();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.groupBoxPosCorr.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBoxPosCorr
			// 
			this.groupBoxPosCorr.Controls.AddRange(new System.Windows.Forms.Control[] {
																						  this.labelExtAx,
																						  this.pictureBox1,
																						  this.textBoxLimit,
																						  this.labelUnit});
			this.groupBoxPosCorr.Name = "groupBoxPosCorr";
			this.groupBoxPosCorr.Size = new System.Drawing.Size(186, 70);
			this.groupBoxPosCorr.TabIndex = 0;
			this.groupBoxPosCorr.TabStop = false;
			this.groupBoxPosCorr.Click += new System.EventHandler(this.groupBoxPosCorr_Click);
			// 
			// labelExtAx
			// 
			this.labelExtAx.Location = new System.Drawing.Point(72, 32);
			this.labelExtAx.Name = "labelExtAx";
			this.labelExtAx.Size = new System.Drawing.Size(24, 16);
			this.labelExtAx.TabIndex = 3;
			this.labelExtAx.Click += new System.EventHandler(this.labelExtAx_Click);
			// 
			// pictureBox1
			// 
			this.pictureBox1.Location = new System.Drawing.Point(8, 14);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(48, 48);
			this.pictureBox1.TabIndex = 2;
			this.pictureBox1.TabStop = false;
			this.pictureBox1.Click += new System.EventHandler(this.pictureBox1_Click);
			// 
			// textBoxLimit
			// 
			this.textBoxLimit.Location = new System.Drawing.Point(100, 29);
			this.textBoxLimit.MaxLength = 6;
			this.textBoxLimit.Name = "textBoxLimit";
			this.textBoxLimit.Size = new System.Drawing.Size(50, 20);
			this.textBoxLimit.TabIndex = 1;
			this.textBoxLimit.Text = "0";
			this.textBoxLimit.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxLimit.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxLimit_KeyPress);
			this.textBoxLimit.TextChanged += new System.EventHandler(this.textBoxLimit_TextChanged);
			this.textBoxLimit.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxLimit_Validating);
			// 
			// labelUnit
			// 
			this.labelUnit.Location = new System.Drawing.Point(154, 32);
			this.labelUnit.Name = "labelUnit";
			this.labelUnit.Size = new System.Drawing.Size(24, 16);
			this.labelUnit.TabIndex = 0;
			this.labelUnit.Click += new System.EventHandler(this.labelUnit_Click);
			// 
			// imageList1
			// 
			this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			this.imageList1.ImageSize = new System.Drawing.Size(48, 48);
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Aqua;
			// 
			// UserControl1
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.groupBoxPosCorr});
			this.Name = "UserControl1";
			this.Size = new System.Drawing.Size(188, 72);
			this.Validating += new System.ComponentModel.CancelEventHandler(this.UserControl1_Validating);
			this.groupBoxPosCorr.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
		public double Min {
			get {
				return minValue;
			}
			set {
				minValue = value;
			}
		}
		public double Max {
			get {
				return maxValue;
			}
			set {
				maxValue = value;
			}
		}
		/// <summary>
		/// Setting Cancel keeps focus in the control while the text box value is outside [Min,
		/// Max].
		/// </summary>
		private void UserControl1_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			double value = this.RealValue;
			if((value<minValue) || (value>maxValue)) {
				e.Cancel = true;
			}
		}
		/// <summary>
		/// Rounds to one decimal place, so 12 gives "12.0" and 3.14 gives "3.1".
		/// </summary>
		private string DoubleToString(double Value) {
			return Value.ToString("0.0", System.Globalization.NumberFormatInfo.InvariantInfo);
		}
		/// <summary>
		/// double.Parse throws on empty or non-numeric text such as ".".
		/// </summary>
		private double StringToDouble(string str) {
			return double.Parse(str, System.Globalization.NumberFormatInfo.InvariantInfo);
		}
		/// <summary>
		/// The getter parses on every read and throws for text that is not a number. The setter
		/// stores the one-decimal form, which raises TextChanged and therefore the range check.
		/// </summary>
		public double RealValue {
			get {
				return this.StringToDouble(this.textBoxLimit.Text);
			}
			set {
				this.textBoxLimit.Text = this.DoubleToString(value);
			}
		}
		public void EnableLimitTextBox() 
		{
			this.textBoxLimit.Enabled = true;
		}
		public void DisableLimitTextBox() 
		{
			this.textBoxLimit.Enabled = false;
		}
		public bool EnabledTextBox
		{
			get{return this.textBoxLimit.Enabled;}
		}
		public string GroupBoxDescription
		{
			set{this.groupBoxPosCorr.Text = value;}
		}
		public string LabelUnit
		{
			set{this.labelUnit.Text = value;}
		}

		public string LabelDiscription
		{
			get{
				return this.labelExtAx.Text;
			}

			set{
				if(this.labelExtAx.Text!=value){
					this.labelExtAx.Text = value;
				}
			}
		}

		private int imageIndex=0;
		/// <summary>
		/// Picks the picture from imageList1, whose 48x48 images are loaded from the resource
		/// stream.
		/// </summary>
		public int ImageIndex {
			get {
				return imageIndex;
			}
			set {
				imageIndex = value;
				this.pictureBox1.Image = imageList1.Images[imageIndex];
			}
		}

		/// <summary>
		/// Only 1 maps to "mm"; every other axis type, including 0, maps to "deg".
		/// </summary>
		public string AxisTypeToUnit(int AxisType)
		{
			if (AxisType==1) return UserControl1.mmUnit;else return UserControl1.degUnit;
		}

		/// <summary>
		/// Marking a key Handled stops the text box from inserting it. A minus sign is rejected, so
		/// negative values cannot be typed.
		/// </summary>
		private void textBoxLimit_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if (char.IsDigit(e.KeyChar) || char.IsControl(e.KeyChar)) 
				base.OnKeyPress(e);
			else 
			{
				// A second '.' is refused whenever the text already contains one, wherever the
				// caret is.
				if (e.KeyChar == '.') 
					if (((this.textBoxLimit.Text.IndexOf(".") >= 0 ) & (e.KeyChar == '.'))) 
					{
						e.Handled = true;
					}
					else base.OnKeyPress(e);
				else e.Handled = true;
			}
		}

		/// <summary>
		/// Setting Text inside this handler raises TextChanged again. With Max at 100, typing "150"
		/// sets the text to "100.0", and the second pass then finds 100 in range and raises
		/// ValueChanged with "100.0" and 100.
		/// </summary>
		private void textBoxLimit_TextChanged(object sender, System.EventArgs e)
		{
			try {
				// Text that does not parse, such as an empty box or ".", throws here. The catch
				// swallows it, so nothing is raised until the text parses.
				if (this.StringToDouble(this.textBoxLimit.Text)>maxValue) 
				{
					this.textBoxLimit.Text = this.DoubleToString(maxValue);
					MessageHelper.SendInfo(Messages.OutOfLimit);
				}
				else if (this.StringToDouble(this.textBoxLimit.Text)<minValue) 
				{
					this.textBoxLimit.Text = this.DoubleToString(minValue);
					MessageHelper.SendInfo(Messages.OutOfLimit);
				}
				else RaiseValueChanged();
			}
			catch (Exception)
			{
			}
		}

		private void textBoxLimit_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// An empty box, or one holding only ".", falls back to Min. Otherwise the text is normalised
			// to one decimal, for example "5" becomes "5.0".
			if(this.textBoxLimit.Text.Trim().Trim('.').Length==0) 
			{
				// This assignment goes back through TextChanged, so subscribers receive Min as the
				// new value.
				this.textBoxLimit.Text = this.DoubleToString(minValue);
				MessageHelper.SendInfo(Messages.OutOfLimit);
			} 
			else 
			{
				this.textBoxLimit.Text = this.DoubleToString(this.StringToDouble(this.textBoxLimit.Text));
			}
		}

		private void labelUnit_Click(object sender, System.EventArgs e)
		{
			this.labelUnit.Focus();
		}

		private void groupBoxPosCorr_Click(object sender, System.EventArgs e)
		{
			this.groupBoxPosCorr.Focus();
		}

		private void pictureBox1_Click(object sender, System.EventArgs e)
		{
			this.pictureBox1.Focus();
		}

		private void labelExtAx_Click(object sender, System.EventArgs e)
		{
			this.labelExtAx.Focus();
		}
		/// <summary>
		/// The event is raised only if it has subscribers. RealValue parses the text a second time
		/// to fill the value field.
		/// </summary>
		private void RaiseValueChanged() {
			if (ValueChanged != null) 
				ValueChanged(this, new ValueChangedEventArgs(this.textBoxLimit.Text, RealValue));
		}
	}
}
