using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Halos.ImageInteraction;

namespace Halos.ColorSelection
{
    /// <summary>
    /// Keeps a colour filter both as text (Filter) and as accepted and rejected lists, shows them
    /// as swatches, and previews the hovered pixel's colour as a tentative entry. Filter is rebuilt
    /// from the lists by MarshallFilter and read back by ParseFilter.
    /// </summary>
    public class ColorSelectionController: IImageInteractionReceiver, INotifyPropertyChanged
    {
        private string _filter = string.Empty;
        private List<Color> _acceptedColors = new List<Color>();
        private List<Color> _rejectedColors = new List<Color>();
        private Color? _testingAceptedColor;
        private Color? _testingRejectedColor;
        private TableLayoutPanel _visualControl;
        private TableLayoutPanel _colorDisplayer;
        private IImageInteractionReceiver _next;

        public string Filter
        {
            get
            {
                return _filter;
            }
            set
            {
                // Every filter rebuild passes through here, so each add, remove or hover change
                // also rebuilds the swatch panels.
                _filter = value;
                RefreshVisualControl();
                NotifyPropertyChanged("Filter");
            }
        }

        public List<Color> AcceptedColors
        {
            get
            {
                return _acceptedColors;
            }
            set
            {
                // This does not refresh the swatches. Only setting Filter or calling
                // RefreshVisualControl does.
                _acceptedColors = value;
                NotifyPropertyChanged("AcceptedColors");
            }
        }

        public Color? TestingAceptedColor
        {
            get { return _testingAceptedColor; }
            set { _testingAceptedColor = value;}
        }

        public Color? TestingRejectedColor
        {
            get { return _testingRejectedColor; }
            set { _testingRejectedColor = value; }
        }

        public List<Color> RejectedColors
        {
            get
            {
                return _rejectedColors;
            }
            set
            {
                _rejectedColors = value;
                NotifyPropertyChanged("RejectedColors");
            }
        }

        public TableLayoutPanel VisualControl
        {
            get
            {
                return _visualControl;
            }
            set
            {
                _visualControl = value;
            }
        }

        public TableLayoutPanel ColorDisplayer
        {
            get
            {
                return _colorDisplayer;
            }
            set
            {
                _colorDisplayer = value;
            }
        }

        public ColorSelectionController()
        {
        }

        public ColorSelectionController(string filter)
            : this()
        {
            // Filter must be set before ParseFilter, which reads it.
            Filter = filter;
            ParseFilter();
        }

        public void ParseFilter()
        {
            // These clear the current list objects in place, so a list handed in through the
            // setters is emptied too.
            AcceptedColors.Clear();
            RejectedColors.Clear();

            if (!string.IsNullOrWhiteSpace(Filter))
            {
                if (Filter.Contains("|"))
                {
                    // Only the first two parts are read; anything after a second '|' is ignored.
                    string[] sFilters = Filter.Split('|');
                    AcceptedColors = ParsePartialFilter(sFilters[0]);
                    RejectedColors = ParsePartialFilter(sFilters[1]);
                }
                else
                    AcceptedColors = ParsePartialFilter(Filter);
            }

            // Needed because the list setters above do not refresh the swatches.
            RefreshVisualControl();
        }

        /// <summary>
        /// Reembuilds the Filter from the Accepted and Rejected group
        /// </summary>
        private void MarshallFilter()
        {
            // While hovering, the tentative colour is appended to its part of Filter but never to
            // the lists. So Filter and the lists can differ, and calling ParseFilter then would
            // keep the tentative colour.
            string sAccepted = MarshallPartialFilter(AcceptedColors, TestingAceptedColor);
            string sRejected = MarshallPartialFilter(RejectedColors, TestingRejectedColor);
            // Always writes both parts, so two empty lists give "|".
            Filter = sAccepted + "|" + sRejected;
        }
        private static string MarshallPartialFilter(List<Color> filter, Color? _testingColor)
        {
            List<string> textList = new List<string>();

            foreach (Color c in filter)
            {
                // Example: opaque red is ARGB 0xFFFF0000, which is written as "-65536".
                textList.Add(c.ToArgb().ToString("0"));
            }

            if (_testingColor.HasValue)
                textList.Add(_testingColor.Value.ToArgb().ToString("0"));

            return string.Join(";", textList.ToArray());
        }
        private List<Color> ParsePartialFilter(string filter)
        {
            List<Color> colorList = new List<Color>();

            if (string.IsNullOrWhiteSpace(filter))
                return colorList;

            string[] allcoded = filter.Split(';');
            foreach (string s in allcoded)
            {
                // An empty or non-numeric entry, such as one left by "1;;2", makes int.Parse throw
                // FormatException.
                int intValue = int.Parse(s.Trim());
                colorList.Add(System.Drawing.Color.FromArgb(intValue));
            }

            return colorList;
        }

        public void RefreshVisualControl()
        {
            if (VisualControl == null)
                return;

            VisualControl.SuspendLayout();

            // Copied to a list first, because disposing a control removes it from Controls during
            // the loop.
            foreach (var visualControlControl in VisualControl.Controls.Cast<Control>().ToList())
                ((Control)visualControlControl).Dispose();

            VisualControl.Controls.Clear();

            // Accepted swatches go in column 0 and rejected swatches in column 1.
            TableLayoutPanel acceptedColors = GetTableLayoutFromListOfColors(AcceptedColors, "Accepted");
            if (acceptedColors != null)
                VisualControl.Controls.Add(acceptedColors, 0, 0);

            TableLayoutPanel rejectedColors = GetTableLayoutFromListOfColors(RejectedColors, "Rejected");
            if (rejectedColors != null)
                VisualControl.Controls.Add(rejectedColors, 1, 0);

            VisualControl.ResumeLayout();
        }

        private TableLayoutPanel GetTableLayoutFromListOfColors(List<Color> colorList, string tag)
        {
            TableLayoutPanel tableLayout = new TableLayoutPanel();
            tableLayout.ColumnCount = 1;
            tableLayout.RowCount = 1;

            // Picks the smallest listed grid that holds the count. For example, 7 colours get 3 x
            // 3 with two empty cells. Past 54 colours the grid is 10 columns wide with as many
            // rows as needed.
            if (colorList.Count == 0)
            {
                tableLayout.ColumnCount = 1;
                tableLayout.RowCount = 1;
            }
            else if (colorList.Count <= 2)
            {
                tableLayout.ColumnCount = 2;
                tableLayout.RowCount = 1;
            }
            else if (colorList.Count <= 4)
            {
                tableLayout.ColumnCount = 2;
                tableLayout.RowCount = 2;
            }
            else if (colorList.Count <= 6)
            {
                tableLayout.ColumnCount = 3;
                tableLayout.RowCount = 2;
            }
            else if (colorList.Count <= 9)
            {
                tableLayout.ColumnCount = 3;
                tableLayout.RowCount = 3;
            }
            else if (colorList.Count <= 12)
            {
                tableLayout.ColumnCount = 4;
                tableLayout.RowCount = 3;
            }
            else if (colorList.Count <= 16)
            {
                tableLayout.ColumnCount = 4;
                tableLayout.RowCount = 4;
            }
            else if (colorList.Count <= 20)
            {
                tableLayout.ColumnCount = 5;
                tableLayout.RowCount = 4;
            }
            else if (colorList.Count <= 25)
            {
                tableLayout.ColumnCount = 5;
                tableLayout.RowCount = 5;
            }
            else if (colorList.Count <= 30)
            {
                tableLayout.ColumnCount = 6;
                tableLayout.RowCount = 5;
            }
            else if (colorList.Count <= 36)
            {
                tableLayout.ColumnCount = 6;
                tableLayout.RowCount = 6;
            }
            else if (colorList.Count <= 42)
            {
                tableLayout.ColumnCount = 7;
                tableLayout.RowCount = 6;
            }
            else if (colorList.Count <= 48)
            {
                tableLayout.ColumnCount = 8;
                tableLayout.RowCount = 6;
            }
            else if (colorList.Count <= 54)
            {
                tableLayout.ColumnCount = 9;
                tableLayout.RowCount = 6;
            }
            else
            {
                tableLayout.ColumnCount = 10;
                tableLayout.RowCount = Math.Max(6, (colorList.Count + 9) / 10);
            }
            tableLayout.ColumnStyles.Clear();
            tableLayout.RowStyles.Clear();
            tableLayout.Padding = new Padding(0);
            tableLayout.Margin= new Padding(1);
            for (int col = 0; col < tableLayout.ColumnCount; col++)
                tableLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100 / tableLayout.ColumnCount));
            for (int row = 0; row < tableLayout.RowCount; row++)
                tableLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 100 / tableLayout.RowCount));

            tableLayout.Dock = DockStyle.Fill;
            for (int row = 0; row < tableLayout.RowCount; row++)
                for (int col = 0; col < tableLayout.ColumnCount; col++)
                {
                    int colorIndex = row * tableLayout.ColumnCount + col;
                    Panel insidePanel = new Panel();
                    insidePanel.Dock = DockStyle.Fill;
                    insidePanel.Padding = new Padding(0);
                    insidePanel.Margin = new Padding(1);

                    if (colorList.Count > colorIndex)
                    {
                        insidePanel.BackColor = colorList.ElementAt(colorIndex);
                    }
                    else
                    {
                        // Empty cells are transparent, but they still get the tag and click
                        // handler. Clicking one removes nothing, yet it still rebuilds the filter
                        // and the swatches.
                        insidePanel.BackColor = Color.FromArgb(0, 255, 255, 255);
                    }
                    insidePanel.Tag = tag;
                    insidePanel.Click += new EventHandler(ClickInColor);
                    tableLayout.Controls.Add(insidePanel, col, row);
                }

            return tableLayout;
        }

        public bool AddAcceptedColor(Color color)
        {
            bool pass= false;

            // Color equality also compares named state. Colours from GetPixel and from FromArgb
            // are both unnamed, so they match by ARGB. Nothing stops one colour from being in both
            // lists.
            if (!AcceptedColors.Contains(color))
            {
                AcceptedColors.Add(color);
                pass= true;
            }

            // Runs even when the colour was already present. The return value only tells whether
            // it was new.
            MarshallFilter();
            NotifyPropertyChanged("AcceptedColors");

            return pass;
        }

        public bool AddRejectedColor(Color color)
        {
            bool pass = false;

            if (!RejectedColors.Contains(color))
            {
                RejectedColors.Add(color);
                pass = true;
            }

            MarshallFilter();
            NotifyPropertyChanged("RejectedColors");

            return pass;
        }

        public void RemoveAcceptedColor(Color color)
        {
            AcceptedColors.Remove(color);

            MarshallFilter();
            NotifyPropertyChanged("AcceptedColors");
        }

        public void RemoveRejectedColor(Color color)
        {
            RejectedColors.Remove(color);
            MarshallFilter();
            NotifyPropertyChanged("RejectedColors");
        }

        private void ClickInColor(object sender, EventArgs e)
        {
            // The removal below rebuilds the swatches and disposes the sender panel during this
            // handler. Nothing after the remove may use sender.
            string sTag = (string)((Control)sender).Tag;
            switch (sTag)
            {
                case "Accepted":
                    RemoveAcceptedColor(((Panel)sender).BackColor);
                    break;
                case "Rejected":
                    RemoveRejectedColor(((Panel)sender).BackColor);
                    break;
                default:
                    break;
            }
        }

        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanged(String propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        #region IImageInteractionReceiver interface
        public void SetNextReceiver(IImageInteractionReceiver next)
        {
            _next = next;
        }

        public void EventRaised(ImageInteraction.ImageInteraction value, HalosContext Context)
        {
            // With no image nothing is handled here, but the event is still passed on below.
            if (Context.SmoothedImage != null)
            {
                // Math.Round rounds halves to even, so 2.5 gives pixel 2 and 3.5 gives pixel 4.
                int x = (int)Math.Round(value.MousePosition.X);
                int y = (int)Math.Round(value.MousePosition.Y);
                Bitmap defaultOverlay = null;
                switch (value.EventType)
                {
                    case ImageInteraction.ImageInteraction.MouseEventType.MouseLeave:
                        if (TestingRejectedColor != null || TestingAceptedColor != null
                            || defaultOverlay != null)
                        {
                            TestingAceptedColor = null;
                            TestingRejectedColor = null;
                            defaultOverlay = null;
                            MarshallFilter();
                            Context.ColorOverlay = defaultOverlay;
                            NotifyPropertyChanged("AddAcceptedColor");
                        }
                        break;

                    case ImageInteraction.ImageInteraction.MouseEventType.MouseDown:
                        // The preview is cleared before adding, so the rebuild inside
                        // AddAcceptedColor or AddRejectedColor holds only real colours. Any button
                        // clears the preview; only the left button adds a colour.
                        TestingAceptedColor = null;
                        TestingRejectedColor = null;
                        defaultOverlay = null;
                        MarshallFilter();
                        Context.ColorOverlay = defaultOverlay;
                        // GetPixel throws outside the bitmap, so positions are checked first.
                        if (x >= 0 && y >= 0 && x < Context.SmoothedImage.Width && y < Context.SmoothedImage.Height)
                        {
                            Color currentColor = Context.SmoothedImage.GetPixel(x, y);

                            if (value.LeftButton)
                            {
                                switch (Context.InteractionMode)
                                {
                                    case HalosContext.InteractionModeEnum.AddAccepted:
                                        AddAcceptedColor(currentColor);
                                        break;
                                    case HalosContext.InteractionModeEnum.AddRejected:
                                        AddRejectedColor(currentColor);
                                        break;
                                    default:
                                        break;
                                }
                            }
                        }
                        break;

                    case ImageInteraction.ImageInteraction.MouseEventType.MouseMove:
                        if (x >= 0 && y >= 0 && x < Context.SmoothedImage.Width && y < Context.SmoothedImage.Height)
                        {
                            Color currentColor = Context.SmoothedImage.GetPixel(x, y);
                            switch (Context.InteractionMode)
                            {
                                case HalosContext.InteractionModeEnum.AddAccepted:
                                    // Rebuilds only when the hovered colour changes, not on every
                                    // pixel of a uniform area.
                                    if (!TestingAceptedColor.HasValue || TestingAceptedColor.Value != currentColor)
                                    {
                                        // Only one tentative colour exists at a time, so switching
                                        // modes drops the other one.
                                        TestingRejectedColor = null;
                                        TestingAceptedColor = currentColor;
                                        //Remove any possible rejected color
                                        MarshallFilter();
                                        defaultOverlay = Context.GetOverlayForSelectedColor();
                                        Context.ColorOverlay = defaultOverlay;
                                    }
                                    break;
                                case HalosContext.InteractionModeEnum.AddRejected:
                                    if (!TestingRejectedColor.HasValue || TestingRejectedColor.Value != currentColor)
                                    {
                                        TestingAceptedColor = null;
                                        TestingRejectedColor = currentColor;
                                        //Remove any possible accepted color
                                        MarshallFilter();
                                        defaultOverlay = Context.GetOverlayForSelectedColor();
                                        Context.ColorOverlay = defaultOverlay;
                                    }
                                    break;
                                default:
                                    break;
                            }
                        }
                        else if ((TestingRejectedColor != null || TestingAceptedColor != null
                            || defaultOverlay != null))
                        {
                            TestingAceptedColor = null;
                            TestingRejectedColor = null;
                            defaultOverlay = null;
                            MarshallFilter();
                            Context.ColorOverlay = defaultOverlay;
                        }
                        break;

                    default:
                        break;
                }
            }
            // Always forwarded, whether or not this receiver handled the event.
            if (_next != null)
                _next.EventRaised(value, Context);
        }
        #endregion
    }
}
