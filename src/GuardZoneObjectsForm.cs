/*
 * A window whose whole client area is one GuardZoneObjects control, built in InitializeComponent
 * by the constructor and reachable by callers through the public GZObjects field.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Torrimex.Navsuite.Applications.Chart.CMap
{
	/// <summary>
	/// Summary description for GuardZoneObjectsForm.
	/// </summary>
	public class GuardZoneObjectsForm : System.Windows.Forms.Form
	{

		private System.ComponentModel.Container components = null;
		public GuardZoneObjects GZObjects;
		public GuardZoneObjectsForm()
		{
			InitializeComponent();
		}
		/// <summary>
		/// Only the components container is disposed here; GZObjects sits in Controls, so
		/// base.Dispose disposes it with the form.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.GZObjects = new GuardZoneObjects();
			this.SuspendLayout();
			// 
			// GZObjects
			// 
			this.GZObjects.Dock = System.Windows.Forms.DockStyle.Fill;
			this.GZObjects.Location = new System.Drawing.Point(0, 0);
			this.GZObjects.Name = "GZObjects";
			this.GZObjects.Size = new System.Drawing.Size(588, 338);
			this.GZObjects.TabIndex = 0;
			// 
			// GuardZoneObjectsForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(588, 338);
			this.Controls.Add(this.GZObjects);
			this.Name = "GuardZoneObjectsForm";
			this.Text = "GuardZoneObjectsForm";
			this.ResumeLayout(false);

		}
		#endregion
}
}
