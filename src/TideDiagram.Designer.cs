namespace Torrimex.Navsuite.Applications.Chart.CMap
{
    partial class TideDiagram
    {
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TideDiagram));
            this.lblWaterLevel1 = new System.Windows.Forms.Label();
            this.axTideDiagram = new CMapSDKInterop.CMCLTides2.AxCMapTidalDiagram();
            this.pnlText = new System.Windows.Forms.Panel();
            this.lblWaterLevelValue3 = new System.Windows.Forms.Label();
            this.lblWaterLevelValue2 = new System.Windows.Forms.Label();
            this.lblWaterLevelValue1 = new System.Windows.Forms.Label();
            this.lblTimeValue3 = new System.Windows.Forms.Label();
            this.lblTimeValue2 = new System.Windows.Forms.Label();
            this.lblTimeValue1 = new System.Windows.Forms.Label();
            this.lblGroup2 = new System.Windows.Forms.Label();
            this.lblXAxisTime = new System.Windows.Forms.Label();
            this.lblUnit = new System.Windows.Forms.Label();
            this.lblNow = new System.Windows.Forms.Label();
            this.lblGroup1 = new System.Windows.Forms.Label();
            this.lblNowTimeValue = new System.Windows.Forms.Label();
            this.lblNowWaterLevelValue = new System.Windows.Forms.Label();
            this.lblNowDateValue = new System.Windows.Forms.Label();
            this.lblWaterLevel3 = new System.Windows.Forms.Label();
            this.lblWaterLevel2 = new System.Windows.Forms.Label();
            this.lblNowWaterLevel = new System.Windows.Forms.Label();
            this.lblWarning = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.axTideDiagram)).BeginInit();
            this.pnlText.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblWaterLevel1
            // 
            this.lblWaterLevel1.AutoSize = true;
            this.lblWaterLevel1.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblWaterLevel1.Location = new System.Drawing.Point(357, 65);
            this.lblWaterLevel1.Name = "lblWaterLevel1";
            this.lblWaterLevel1.Size = new System.Drawing.Size(92, 18);
            this.lblWaterLevel1.TabIndex = 2;
            this.lblWaterLevel1.Text = global::Torrimex.Toolkit.LanguageTranslation.LT.Get("Water level:");
            // 
            // axTideDiagram
            // 
            this.axTideDiagram.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
            this.axTideDiagram.Enabled = true;
            this.axTideDiagram.Location = new System.Drawing.Point(0, 0);
            this.axTideDiagram.Name = "axTideDiagram";
            this.axTideDiagram.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axTideDiagram.OcxState")));
            this.axTideDiagram.Size = new System.Drawing.Size(617, 228);
            this.axTideDiagram.TabIndex = 3;
            this.axTideDiagram.MouseAction += new CMapSDKInterop.CMCLTides2.AxCMapTidalDiagramEvent_MouseAction(this.axTideDiagram_MouseAction);
            // 
            // pnlText
            // 
            this.pnlText.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
            this.pnlText.BackColor = System.Drawing.Color.Silver;
            this.pnlText.Controls.Add(this.lblWaterLevelValue3);
            this.pnlText.Controls.Add(this.lblWaterLevelValue2);
            this.pnlText.Controls.Add(this.lblWaterLevelValue1);
            this.pnlText.Controls.Add(this.lblTimeValue3);
            this.pnlText.Controls.Add(this.lblTimeValue2);
            this.pnlText.Controls.Add(this.lblTimeValue1);
            this.pnlText.Controls.Add(this.lblWarning);
            this.pnlText.Controls.Add(this.lblGroup2);
            this.pnlText.Controls.Add(this.lblXAxisTime);
            this.pnlText.Controls.Add(this.lblUnit);
            this.pnlText.Controls.Add(this.lblNow);
            this.pnlText.Controls.Add(this.lblGroup1);
            this.pnlText.Controls.Add(this.lblNowTimeValue);
            this.pnlText.Controls.Add(this.lblNowWaterLevelValue);
            this.pnlText.Controls.Add(this.lblNowDateValue);
            this.pnlText.Controls.Add(this.lblWaterLevel3);
            this.pnlText.Controls.Add(this.lblWaterLevel2);
            this.pnlText.Controls.Add(this.lblNowWaterLevel);
            this.pnlText.Controls.Add(this.lblWaterLevel1);
            this.pnlText.Location = new System.Drawing.Point(0, 228);
            this.pnlText.Name = "pnlText";
            this.pnlText.Size = new System.Drawing.Size(617, 323);
            this.pnlText.TabIndex = 4;
            // 
            // lblWaterLevelValue3
            // 
            this.lblWaterLevelValue3.AutoSize = true;
            this.lblWaterLevelValue3.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblWaterLevelValue3.Location = new System.Drawing.Point(466, 127);
            this.lblWaterLevelValue3.Name = "lblWaterLevelValue3";
            this.lblWaterLevelValue3.Size = new System.Drawing.Size(16, 18);
            this.lblWaterLevelValue3.TabIndex = 4;
            this.lblWaterLevelValue3.Text = "_";
            // 
            // lblWaterLevelValue2
            // 
            this.lblWaterLevelValue2.AutoSize = true;
            this.lblWaterLevelValue2.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblWaterLevelValue2.Location = new System.Drawing.Point(466, 97);
            this.lblWaterLevelValue2.Name = "lblWaterLevelValue2";
            this.lblWaterLevelValue2.Size = new System.Drawing.Size(16, 18);
            this.lblWaterLevelValue2.TabIndex = 4;
            this.lblWaterLevelValue2.Text = "_";
            // 
            // lblWaterLevelValue1
            // 
            this.lblWaterLevelValue1.AutoSize = true;
            this.lblWaterLevelValue1.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblWaterLevelValue1.Location = new System.Drawing.Point(466, 65);
            this.lblWaterLevelValue1.Name = "lblWaterLevelValue1";
            this.lblWaterLevelValue1.Size = new System.Drawing.Size(16, 18);
            this.lblWaterLevelValue1.TabIndex = 4;
            this.lblWaterLevelValue1.Text = "_";
            // 
            // lblTimeValue3
            // 
            this.lblTimeValue3.AutoSize = true;
            this.lblTimeValue3.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTimeValue3.Location = new System.Drawing.Point(534, 127);
            this.lblTimeValue3.Name = "lblTimeValue3";
            this.lblTimeValue3.Size = new System.Drawing.Size(16, 18);
            this.lblTimeValue3.TabIndex = 3;
            this.lblTimeValue3.Text = "_";
            // 
            // lblTimeValue2
            // 
            this.lblTimeValue2.AutoSize = true;
            this.lblTimeValue2.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTimeValue2.Location = new System.Drawing.Point(534, 97);
            this.lblTimeValue2.Name = "lblTimeValue2";
            this.lblTimeValue2.Size = new System.Drawing.Size(16, 18);
            this.lblTimeValue2.TabIndex = 3;
            this.lblTimeValue2.Text = "_";
            // 
            // lblTimeValue1
            // 
            this.lblTimeValue1.AutoSize = true;
            this.lblTimeValue1.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTimeValue1.Location = new System.Drawing.Point(534, 65);
            this.lblTimeValue1.Name = "lblTimeValue1";
            this.lblTimeValue1.Size = new System.Drawing.Size(16, 18);
            this.lblTimeValue1.TabIndex = 3;
            this.lblTimeValue1.Text = "_";
            // 
            // lblGroup2
            // 
            this.lblGroup2.AutoSize = true;
            this.lblGroup2.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblGroup2.Location = new System.Drawing.Point(17, 98);
            this.lblGroup2.Name = "lblGroup2";
            this.lblGroup2.Size = new System.Drawing.Size(276, 18);
            this.lblGroup2.TabIndex = 1;
            this.lblGroup2.Text = global::Torrimex.Toolkit.LanguageTranslation.LT.Get("Time and height of high and low water");
            // 
            // lblXAxisTime
            // 
            this.lblXAxisTime.AutoSize = true;
            this.lblXAxisTime.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblXAxisTime.Location = new System.Drawing.Point(206, 1);
            this.lblXAxisTime.Name = "lblXAxisTime";
            this.lblXAxisTime.Size = new System.Drawing.Size(13, 14);
            this.lblXAxisTime.TabIndex = 1;
            this.lblXAxisTime.Text = "_";
            this.lblXAxisTime.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblUnit
            // 
            this.lblUnit.AutoSize = true;
            this.lblUnit.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblUnit.Location = new System.Drawing.Point(3, 1);
            this.lblUnit.Name = "lblUnit";
            this.lblUnit.Size = new System.Drawing.Size(14, 15);
            this.lblUnit.TabIndex = 1;
            this.lblUnit.Text = "_";
            // 
            // lblNow
            // 
            this.lblNow.AutoSize = true;
            this.lblNow.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblNow.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.lblNow.Location = new System.Drawing.Point(17, 33);
            this.lblNow.Name = "lblNow";
            this.lblNow.Size = new System.Drawing.Size(75, 18);
            this.lblNow.TabIndex = 1;
            this.lblNow.Text = global::Torrimex.Toolkit.LanguageTranslation.LT.Get("Selected:");
            // 
            // lblGroup1
            // 
            this.lblGroup1.AutoSize = true;
            this.lblGroup1.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblGroup1.Location = new System.Drawing.Point(17, 65);
            this.lblGroup1.Name = "lblGroup1";
            this.lblGroup1.Size = new System.Drawing.Size(223, 18);
            this.lblGroup1.TabIndex = 1;
            this.lblGroup1.Text = global::Torrimex.Toolkit.LanguageTranslation.LT.Get("Tidal time and height at cursor");
            // 
            // lblNowTimeValue
            // 
            this.lblNowTimeValue.AutoSize = true;
            this.lblNowTimeValue.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblNowTimeValue.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.lblNowTimeValue.Location = new System.Drawing.Point(534, 33);
            this.lblNowTimeValue.Name = "lblNowTimeValue";
            this.lblNowTimeValue.Size = new System.Drawing.Size(16, 18);
            this.lblNowTimeValue.TabIndex = 1;
            this.lblNowTimeValue.Text = "_";
            // 
            // lblNowWaterLevelValue
            // 
            this.lblNowWaterLevelValue.AutoSize = true;
            this.lblNowWaterLevelValue.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblNowWaterLevelValue.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.lblNowWaterLevelValue.Location = new System.Drawing.Point(466, 33);
            this.lblNowWaterLevelValue.Name = "lblNowWaterLevelValue";
            this.lblNowWaterLevelValue.Size = new System.Drawing.Size(16, 18);
            this.lblNowWaterLevelValue.TabIndex = 1;
            this.lblNowWaterLevelValue.Text = "_";
            // 
            // lblNowDateValue
            // 
            this.lblNowDateValue.AutoSize = true;
            this.lblNowDateValue.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblNowDateValue.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.lblNowDateValue.Location = new System.Drawing.Point(90, 33);
            this.lblNowDateValue.Name = "lblNowDateValue";
            this.lblNowDateValue.Size = new System.Drawing.Size(16, 18);
            this.lblNowDateValue.TabIndex = 1;
            this.lblNowDateValue.Text = "_";
            // 
            // lblWaterLevel3
            // 
            this.lblWaterLevel3.AutoSize = true;
            this.lblWaterLevel3.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblWaterLevel3.Location = new System.Drawing.Point(357, 127);
            this.lblWaterLevel3.Name = "lblWaterLevel3";
            this.lblWaterLevel3.Size = new System.Drawing.Size(84, 18);
            this.lblWaterLevel3.TabIndex = 2;
            this.lblWaterLevel3.Text = global::Torrimex.Toolkit.LanguageTranslation.LT.Get("Low water:");
            // 
            // lblWaterLevel2
            // 
            this.lblWaterLevel2.AutoSize = true;
            this.lblWaterLevel2.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblWaterLevel2.Location = new System.Drawing.Point(357, 97);
            this.lblWaterLevel2.Name = "lblWaterLevel2";
            this.lblWaterLevel2.Size = new System.Drawing.Size(88, 18);
            this.lblWaterLevel2.TabIndex = 2;
            this.lblWaterLevel2.Text = global::Torrimex.Toolkit.LanguageTranslation.LT.Get("High water:");
            // 
            // lblNowWaterLevel
            // 
            this.lblNowWaterLevel.AutoSize = true;
            this.lblNowWaterLevel.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblNowWaterLevel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.lblNowWaterLevel.Location = new System.Drawing.Point(357, 33);
            this.lblNowWaterLevel.Name = "lblNowWaterLevel";
            this.lblNowWaterLevel.Size = new System.Drawing.Size(92, 18);
            this.lblNowWaterLevel.TabIndex = 2;
            this.lblNowWaterLevel.Text = global::Torrimex.Toolkit.LanguageTranslation.LT.Get("Water level:");
            // 
            // lblWarning
            // 
            this.lblWarning.AutoSize = true;
            this.lblWarning.Font = new System.Drawing.Font("Arial", 9.75F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblWarning.ForeColor = System.Drawing.Color.Blue;
            this.lblWarning.Location = new System.Drawing.Point(17, 128);
            this.lblWarning.Name = "lblWarning";
            this.lblWarning.Size = new System.Drawing.Size(94, 16);
            this.lblWarning.TabIndex = 1;
            this.lblWarning.Text = global::Torrimex.Toolkit.LanguageTranslation.LT.Get("_DSTWarning");
            // 
            // TideDiagram
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.pnlText);
            this.Controls.Add(this.axTideDiagram);
            this.Name = "TideDiagram";
            this.Size = new System.Drawing.Size(617, 552);
            ((System.ComponentModel.ISupportInitialize)(this.axTideDiagram)).EndInit();
            this.pnlText.ResumeLayout(false);
            this.pnlText.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

    }
}
