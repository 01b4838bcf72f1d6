/*
 * Lists the slide masters of the active presentation as thumbnails so the user can choose one to
 * delete. On load it fills an image list and the list view from the context's SlideMasters
 * collection, and UpdateUI keeps OK enabled only while an item is selected. A double click goes
 * through the OK button, and the SlideMaster property later turns the selected item's text back
 * into a SlideMaster by name.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Security.Permissions;
using Valbetro.Controls;
using Valbetro.Model;
namespace Valbetro.Editor
{
    public sealed class DeleteSlideMasterForm : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Button _okButton;
        private System.Windows.Forms.Button _cancelButton;
        private System.Windows.Forms.ImageList thumbNailImageList;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label _listLabel;
        private System.Windows.Forms.ListView _slideMastersListView;
        private Size _thumbNailSize;
        /// <summary>
        /// Taken from the active context on load; SlideMaster looks names up in this collection.
        /// </summary>
        private Valbetro.Model.SlideMasterCollection _slideMasters;
        private System.Windows.Forms.Panel pnlUserInput;
        string ErrMsgs = string.Empty;

        public DeleteSlideMasterForm()
        {
            InitializeComponent();

        }

        private void InsertSlideDialog_Load(object sender, System.EventArgs e)
        {
            // Runs before the list is filled, so OK starts disabled.
            UpdateUI();


            _slideMasters = ContextHandler.Instance.ActiveContext.Presentation.SlideMasters;
            // Thumbnails are generated at the image list's own size (256x256 from the designer),
            // so they fit without rescaling.
            _thumbNailSize = thumbNailImageList.ImageSize;

            for (int i = 0; i < _slideMasters.Count; i++)
            {
                SlideMaster sm = _slideMasters[i];

                Image image = _generateThumbnail(sm);
                // A master with no thumbnail gets no list entry and cannot be chosen.
                if (image != null)
                {
                    thumbNailImageList.Images.Add(image);
                    ListViewItem item = new ListViewItem();
                    // The image was appended just above, so its index is the last one in the list.
                    item.ImageIndex = thumbNailImageList.Images.Count - 1;
                    item.Text = sm.Name;
                    _slideMastersListView.Items.Add(item);
                } // if(image...)
            } // for(i...)
        } // InsertSlideDialog_Load()

        #region Dispose and all that jazz
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(DeleteSlideMasterForm));
            this._listLabel = new System.Windows.Forms.Label();
            this._okButton = new System.Windows.Forms.Button();
            this._cancelButton = new System.Windows.Forms.Button();
            this._slideMastersListView = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.thumbNailImageList = new System.Windows.Forms.ImageList(this.components);
            this.pnlUserInput = new System.Windows.Forms.Panel();
            this.pnlUserInput.SuspendLayout();
            this.SuspendLayout();
            // 
            // _listLabel
            // 
            this._listLabel.AutoSize = true;
            this._listLabel.Location = new System.Drawing.Point(12, 16);
            this._listLabel.Name = "_listLabel";
            this._listLabel.Size = new System.Drawing.Size(122, 16);
            this._listLabel.TabIndex = 4;
            this._listLabel.Text = "Choose a Slide Master:";
            // 
            // _okButton
            // 
            this._okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._okButton.Enabled = false;
            this._okButton.Location = new System.Drawing.Point(227, 104);
            this._okButton.Name = "_okButton";
            this._okButton.TabIndex = 2;
            this._okButton.Text = "OK";
            this._okButton.Click += new System.EventHandler(this._okButton_Click);
            // 
            // _cancelButton
            // 
            this._cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._cancelButton.Location = new System.Drawing.Point(339, 104);
            this._cancelButton.Name = "_cancelButton";
            this._cancelButton.TabIndex = 3;
            this._cancelButton.Text = "Cancel";
            // 
            // _slideMastersListView
            // 
            this._slideMastersListView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this._slideMastersListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
                                                                                                    this.columnHeader1});
            this._slideMastersListView.HideSelection = false;
            this._slideMastersListView.LargeImageList = this.thumbNailImageList;
            this._slideMastersListView.Location = new System.Drawing.Point(12, 36);
            this._slideMastersListView.MultiSelect = false;
            this._slideMastersListView.Name = "_slideMastersListView";
            this._slideMastersListView.Size = new System.Drawing.Size(612, 276);
            this._slideMastersListView.SmallImageList = this.thumbNailImageList;
            this._slideMastersListView.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this._slideMastersListView.TabIndex = 5;
            this._slideMastersListView.DoubleClick += new System.EventHandler(this._slideMastersListView_DoubleClick);
            this._slideMastersListView.SelectedIndexChanged += new System.EventHandler(this._slideMastersListView_SelectedIndexChanged);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "DisplayName";
            this.columnHeader1.Width = 135;
            // 
            // thumbNailImageList
            // 
            this.thumbNailImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
            this.thumbNailImageList.ImageSize = new System.Drawing.Size(256, 256);
            this.thumbNailImageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // pnlUserInput
            // 
            this.pnlUserInput.Controls.Add(this._cancelButton);
            this.pnlUserInput.Controls.Add(this._okButton);
            this.pnlUserInput.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlUserInput.Location = new System.Drawing.Point(0, 344);
            this.pnlUserInput.Name = "pnlUserInput";
            this.pnlUserInput.Size = new System.Drawing.Size(640, 176);
            this.pnlUserInput.TabIndex = 6;
            // 
            // DeleteSlideMasterForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(640, 520);
            this.ControlBox = false;
            this.Controls.Add(this.pnlUserInput);
            this.Controls.Add(this._listLabel);
            this.Controls.Add(this._slideMastersListView);
            this.HelpButton = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(648, 528);
            this.Name = "DeleteSlideMasterForm";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Delete Slide Master";
            this.Load += new System.EventHandler(this.InsertSlideDialog_Load);
            this.pnlUserInput.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        private void _okButton_Click(object sender, System.EventArgs e)
        {
            // Setting DialogResult before Close lets a ShowDialog caller see OK.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void _cancelButton_Click(object sender, System.EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void _slideMastersListView_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            UpdateUI();
        }

        private void _slideMastersListView_DoubleClick(object sender, System.EventArgs e)
        {
            // Goes through the OK button so a double click closes the form the same way a click on
            // OK does.
            _okButton.PerformClick();
        }

        private void _nameTextBox_TextChanged(object sender, System.EventArgs e)
        {
            UpdateUI();
        }

        private void UpdateUI()
        {
            // MultiSelect is off, so the count is 0 or 1.
            _okButton.Enabled = !(_slideMastersListView.SelectedIndices.Count == 0);
        }

        public SlideMaster SlideMaster
        {
            get
            {
                if (_slideMastersListView.SelectedIndices.Count > 0)
                {
                    // The list view sorts its items by text, so the position in the list does not
                    // match the position in the collection; the lookup is therefore by the
                    // displayed name.
                    string name = _slideMastersListView.SelectedItems[0].Text;
                    return _slideMasters.GetByName(name);
                }
                else
                    return null;
            }
        }

        /// <summary> Factory method to generate thumbnails out of a source. The Thumbnail class does the work.
        /// The caller is responsible for disposing of the image when are done with it.</summary>
        /// <param name="thumbnailSource_"> The object we'll be polling for a thumbnail</param>
        private Image _generateThumbnail(object thumbnailSource_)
        {
            // Passes the form's ForeColor along with the stored thumbnail size, so _thumbNailSize
            // must be set before this is called.
            return CreateSlideThumbNail.Do(thumbnailSource_, _thumbNailSize, ForeColor);
        }
    }
}
