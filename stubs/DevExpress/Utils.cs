// Stand-in for DevExpress.Utils (appearance, images, tool tips), built on System.Windows.Forms.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    public enum DefaultBoolean { True, False }
    public enum FormatType { Numeric }
    public enum GroupElementLocation { AfterText }
    public enum HorzAlignment { Far }
    public enum VertAlignment { Center }
    public enum ToolTipIconType { Asterisk, Information }
    public enum ToolTipLocation { TopLeft, RightBottom }

    public class AppearanceOptions
    {
        public bool UseBackColor { get; set; }
        public bool UseFont { get; set; }
        public bool UseForeColor { get; set; }
        public bool UseImage { get; set; }
        public bool UseTextOptions { get; set; }
    }

    public class TextOptions
    {
        public HorzAlignment HAlignment { get; set; }
        public VertAlignment VAlignment { get; set; }
    }

    public class AppearanceObject
    {
        public Color BackColor { get; set; }
        public Color ForeColor { get; set; }
        public Font Font { get; set; }
        public AppearanceOptions Options { get; } = new AppearanceOptions();
        public TextOptions TextOptions { get; } = new TextOptions();
    }

    public class FormatInfo
    {
        public string FormatString { get; set; } = "";
        public FormatType FormatType { get; set; }
    }

    public class Images : List<Image> { }

    // Text form "W,H,N" = N blank W x H images (resx: type="DevExpress.Utils.ImageCollectionStreamer, DevExpress").
    [TypeConverter(typeof(ImageCollectionStreamerConverter))]
    public class ImageCollectionStreamer
    {
        internal Size Size;
        internal int Count;
    }

    public class ImageCollectionStreamerConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext c, Type t) { return t == typeof(string) || base.CanConvertFrom(c, t); }
        public override object ConvertFrom(ITypeDescriptorContext c, CultureInfo ci, object v)
        {
            string[] p = ((string)v).Split(',');
            return new ImageCollectionStreamer { Size = new Size(int.Parse(p[0]), int.Parse(p[1])), Count = int.Parse(p[2]) };
        }
    }

    public class ImageCollection : Component, ISupportInitialize
    {
        public ImageCollection(IContainer container) { if (container != null) container.Add(this); }
        public Size ImageSize { get; set; } = new Size(16, 16);
        public Images Images { get; } = new Images();
        public ImageCollectionStreamer ImageStream
        {
            set
            {
                Images.Clear();
                if (value == null) return;
                ImageSize = value.Size;
                // The images are blank bitmaps of the given size; DevExpress's streamer restores
                // the stored pictures.
                for (int i = 0; i < value.Count; i++) Images.Add(new Bitmap(value.Size.Width, value.Size.Height));
            }
        }
        public void BeginInit() { }
        public void EndInit() { }
        internal static Image Get(object collection, int index)
        {
            ImageCollection c = collection as ImageCollection;
            return c != null && index >= 0 && index < c.Images.Count ? c.Images[index] : null;
        }
    }

    public class BaseToolTipItem { }
    public class ToolTipItem : BaseToolTipItem
    {
        public string Text { get; set; }
        public int LeftIndent { get; set; }
    }
    public class ToolTipTitleItem : BaseToolTipItem
    {
        public string Text { get; set; }
    }
    public class ToolTipItemCollection : List<BaseToolTipItem> { }

    public class SuperToolTipSetupArgs
    {
        public ToolTipTitleItem Title { get; } = new ToolTipTitleItem();
        public ToolTipItem Contents { get; } = new ToolTipItem();
    }

    public class SuperToolTip
    {
        public ToolTipItemCollection Items { get; } = new ToolTipItemCollection();
        public void Setup(SuperToolTipSetupArgs info)
        {
            Items.Clear();
            Items.Add(info.Title);
            Items.Add(info.Contents);
        }
    }

    public class ToolTipControllerShowEventArgs : EventArgs
    {
        public string Title { get; set; }
        public string ToolTip { get; set; }
        public ToolTipIconType IconType { get; set; }
        public ToolTipLocation ToolTipLocation { get; set; }
    }

    public class ToolTipController : Component
    {
        ToolTip tip = new ToolTip();
        public ToolTipController(IContainer container) { if (container != null) container.Add(this); }
        public int AutoPopDelay { get; set; } = 5000;
        public int RoundRadius { get; set; }
        public bool Rounded { get; set; }
        public bool ShowBeak { get; set; }
        public ToolTipControllerShowEventArgs CreateShowArgs() { return new ToolTipControllerShowEventArgs(); }
        public void ShowHint(ToolTipControllerShowEventArgs eShow, Control control)
        {
            if (control == null || !control.IsHandleCreated) return;
            tip.ToolTipTitle = eShow.Title ?? "";
            // IconType, ToolTipLocation, Rounded, RoundRadius and ShowBeak are ignored. The tip
            // always shows below the control's horizontal centre, unlike DevExpress's controller,
            // which honours them.
            tip.Show(eShow.ToolTip ?? "", control, control.Width / 2, control.Height, AutoPopDelay);
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing) tip.Dispose();
            base.Dispose(disposing);
        }
    }
}

namespace DevExpress.Utils.Drawing
{
    public enum ProgressAnimationMode { PingPong }
}

namespace DevExpress.Data
{
    public enum ColumnSortOrder { Ascending, Descending }
    public enum UnboundColumnType { Object }
}
