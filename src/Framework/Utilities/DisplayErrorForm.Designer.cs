using System.Resources;

namespace VALNEVIK.Huxley.UI.Framework.Utilities
{
    partial class DisplayErrorForm
    {
        /// <summary>
        /// Variable nécessaire au concepteur.
        /// </summary>

        private System.ComponentModel.IContainer components = null;
        
        /// <summary> 
        /// Nettoyage des ressources utilisées.
        /// </summary>
        /// <param name="disposing">true si les ressources managées doivent être supprimées ; sinon, false.</param>
   
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur de composants

        /// <summary>
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            Huxley.UI.Resources.ApplicationResource aResource = new Huxley.UI.Resources.ApplicationResource();
            System.ComponentModel.ComponentResourceManager resources = aResource.GetResourceManager("Huxley.UI.Resources.Images.Skin2010.res", false);
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("errorCircleWithBackground16.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(12, 12);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(33, 33);
            this.pictureBox1.TabIndex = 2;
            this.pictureBox1.TabStop = false;
            // 
            // DisplayErrorForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(422, 136);
            this.Controls.Add(this.pictureBox1);
            this.Name = "DisplayErrorForm";
            this.TopMost = true;
            this.ResumeLayout(false);

        }

          
        #endregion

        private System.Windows.Forms.PictureBox pictureBox1;
    }
}
