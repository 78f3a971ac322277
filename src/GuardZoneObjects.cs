using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Torrimex.Navsuite.Applications.Chart.CMap
{
	/// <summary>
	/// Summary description for GuardZoneObjects.
	/// </summary>
	public class GuardZoneObjects : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.Container components = null;
		public  AxCM_INFOLib.AxXObjectInspector axDanger;
        public  AxCM_INFOLib.AxXObjectInspector axWarning;

		public GuardZoneObjects()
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
				if (components != null) 
				{
					components.Dispose();
				}
				// The inspectors are disposed once, on the first call with disposing true.
				this.axDanger?.Dispose();
				this.axDanger = null;

				this.axWarning?.Dispose();
				this.axWarning = null;
			}

			// The base dispose runs last, after both inspectors are released.
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(GuardZoneObjects));
			this.axDanger = new AxCM_INFOLib.AxXObjectInspector();
			this.axWarning = new AxCM_INFOLib.AxXObjectInspector();
			((System.ComponentModel.ISupportInitialize)(this.axDanger)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.axWarning)).BeginInit();
			this.SuspendLayout();
			// 
			// axDanger
			// 
			this.axDanger.Dock = System.Windows.Forms.DockStyle.Left;
			this.axDanger.Enabled = true;
			this.axDanger.Location = new System.Drawing.Point(0, 0);
			this.axDanger.Name = "axDanger";
			this.axDanger.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axDanger.OcxState")));
			this.axDanger.Size = new System.Drawing.Size(288, 288);
			this.axDanger.TabIndex = 0;
			// 
			// axWarning
			// 
			this.axWarning.Dock = System.Windows.Forms.DockStyle.Right;
			this.axWarning.Enabled = true;
			this.axWarning.Location = new System.Drawing.Point(288, 0);
			this.axWarning.Name = "axWarning";
			this.axWarning.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axWarning.OcxState")));
			this.axWarning.Size = new System.Drawing.Size(304, 288);
			this.axWarning.TabIndex = 1;
			// 
			// GuardZoneObjects
			// 
			this.Controls.Add(this.axWarning);
			this.Controls.Add(this.axDanger);
			this.Name = "GuardZoneObjects";
			this.Size = new System.Drawing.Size(592, 288);
			((System.ComponentModel.ISupportInitialize)(this.axDanger)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.axWarning)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
}
}
