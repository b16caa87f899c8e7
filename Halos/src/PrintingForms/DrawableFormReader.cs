/*
 * Turns an XML print template into a DrawableForm made of header, contents and footer composites.
 * A GetDrawableForm overload loads the XML from a file, a configuration value or a node. It reads
 * offset and orientation from the settings section and sends every drawable element through
 * ProcessDrawableNode, which picks a Get* parser by the element's type child. The text parsers
 * apply the replacement dictionary to the text. Table and properties drawables are filled at once
 * from either a DataTable or an IStorage, depending on the overload family. The static
 * BottomPadding is set as each foot or contents section begins and is stamped onto every drawable
 * processed after that.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Halos.Data;

namespace Halos.PrintingForms
{
    public class DrawableFormReader
    {
        /// <summary>
        /// Shared by every call and every thread, and never reset between forms. The DataTable
        /// overload sets it to 2 for a foot section and 12 for contents; the IStorage overload sets
        /// 0 and 10. ProcessDrawableNode copies the current value onto each drawable and onto table
        /// fillers. A header section sets nothing, so its drawables get whatever value a preceding
        /// section or an earlier form left behind, or 0 if none has run yet.
        /// </summary>
        public static double BottomPadding { get; set; }

        #region needed Method

        /// <summary>
        /// Flattens the settings element into name/value rows, which GetDrawableForm then switches
        /// on. Child element names are matched case-insensitively, but the xValue and yValue
        /// lookups inside offset are XPath and therefore case-sensitive. Children other than offset
        /// and orientation are ignored, and an empty settings element yields an empty table.
        /// Example:
        /// &lt;offset&gt;&lt;xValue&gt;5&lt;/xValue&gt;&lt;yValue&gt;7&lt;/yValue&gt;&lt;/offset&gt;
        /// gives the rows offset.xValue=5 and offset.yValue=7.
        /// </summary>
        private static DataTable GetSettings(XmlNode settingsNode)
        {
            DataTable dataTable = new DataTable("settings");
            DataColumn dataColumn = new DataColumn("name", typeof(string));
            DataColumn dataColumn1 = new DataColumn("value", typeof(string));
            dataTable.Columns.Add(dataColumn);
            dataTable.Columns.Add(dataColumn1);
            foreach (XmlNode childNode in settingsNode.ChildNodes)
            {
                switch (childNode.Name.ToLower())
                {
                    case "offset":
                        XmlNodeList xmlNodeLists = childNode.SelectNodes("xValue");
                        // A coordinate is recorded only when exactly one such child exists. With
                        // none, or with two, that axis is skipped and the caller keeps its
                        // starting value of 0.
                        if (xmlNodeLists.Count == 1)
                        {
                            DataRow dataRow = dataTable.NewRow();
                            dataRow.ItemArray = new string[] { "offset.xValue", xmlNodeLists[0].InnerText };
                            dataTable.Rows.Add(dataRow);
                        }
                        XmlNodeList xmlNodeLists1 = childNode.SelectNodes("yValue");
                        // This break ends the offset case early, so a missing or repeated yValue
                        // adds no row, while an xValue row already added stays.
                        if (xmlNodeLists1.Count != 1)
                        {
                            break;
                        }
                        DataRow dataRow1 = dataTable.NewRow();
                        dataRow1.ItemArray = new string[] { "offset.yValue", xmlNodeLists1[0].InnerText };
                        dataTable.Rows.Add(dataRow1);
                        break;
                    case "orientation":
                        DataRow dataRow2 = dataTable.NewRow();
                        // Stored exactly as written; GetDrawableForm lower-cases it when copying
                        // it to the form. Repeated orientation elements add several rows, and the
                        // caller keeps the last one.
                        dataRow2.ItemArray = new string[] { "orientation", childNode.InnerText };
                        dataTable.Rows.Add(dataRow2);
                        break;
                    default:
                        break;
                }
            }
            return dataTable;
        }

        /// <summary>
        /// Builds an image drawable from child elements matched case-insensitively. Unknown
        /// children are ignored, and a missing child leaves that property at the DrawableBitmap
        /// default. An insertionpoint element must contain both xValue and yValue; otherwise
        /// SelectSingleNode returns null and reading InnerText throws. Numbers go through
        /// float.Parse and double.Parse with the current culture, so the template must use that
        /// culture's decimal separator.
        /// </summary>
        private static DrawableBitmap GetDrawableBitmap(XmlNode node)
        {
            DrawableBitmap drawableBitmap = new DrawableBitmap();
            foreach (XmlNode childNode in node.ChildNodes)
            {
                string lower = childNode.Name.ToLower();
                if (lower != null)
                {
                    switch (lower)
                    {
                        case "insertionpoint":
                            {
                                float single = float.Parse(childNode.SelectSingleNode("xValue").InnerText);
                                float single1 = float.Parse(childNode.SelectSingleNode("yValue").InnerText);
                                drawableBitmap.InsertPoint = new PointF(single, single1);
                                continue;
                            }
                        case "width":
                            {
                                drawableBitmap.Width = double.Parse(childNode.InnerText);
                                continue;
                            }
                        case "filepath":
                            {
                                drawableBitmap.FilePath = childNode.InnerText;
                                continue;
                            }
                        case "imagemode":
                            {
                                drawableBitmap.ImageMode = childNode.InnerText;
                                continue;
                            }
                        case "folder":
                            {
                                // A folder containing '{' is kept verbatim. Anything else is
                                // joined onto the application's startup directory, so 'img'
                                // becomes StartupPath\img. Path.Combine returns the second part
                                // unchanged when it is already rooted, so an absolute folder is
                                // kept as written.
                                if (childNode.InnerText.Contains("{"))
                                {
                                    drawableBitmap.Folder = childNode.InnerText;
                                    break;
                                }
                                drawableBitmap.Folder = Path.Combine(Application.StartupPath, childNode.InnerText);
                                break;
                            }
                        case "filename":
                            {
                                drawableBitmap.FileName = childNode.InnerText;
                                continue;
                            }
                        default:
                            {
                                continue;
                            }
                    }
                    
                }
            }
            return drawableBitmap;
        }

        /// <summary>
        /// Parses the image, then sets Relative when the element carries an attribute named
        /// relative, in any case and with surrounding spaces ignored. Only the attribute's presence
        /// counts, not its value, so relative="false" also sets it. The replacement dictionary is
        /// attached even when there are no attributes, but it is not applied to the file name or
        /// folder here.
        /// </summary>
        private static DrawableBitmap GetDrawableBitmap(XmlNode node, Dictionary<string, string> replacements)
        {
            DrawableBitmap drawableBitmap = GetDrawableBitmap(node);
            if (node.Attributes.Count > 0)
            {
                if (drawableBitmap != null)
                {
                    foreach (XmlAttribute attribute in node.Attributes)
                    {
                        if (attribute.Name.ToLower().Trim() != "relative")
                        {
                            continue;
                        }
                        drawableBitmap.Relative = true;
                    }
                }
            }
            drawableBitmap.Replacements = replacements;
            return drawableBitmap;
        }

        /// <summary>
        /// Builds a text drawable from case-insensitive child elements, starting from fixed
        /// defaults: text "default value", Verdana at size 2, black, width 20, height 10, insertion
        /// point at the origin and a default StringFormat. A font element must have family, size
        /// and color children, or reading it throws. Alignment codes are upper-cased first, so 'l'
        /// and 'L' both mean Near. An unknown code leaves that axis at the StringFormat default.
        /// </summary>
        private static DrawableText GetDrawableText(XmlNode node)
        {
            PointF pointF;
            string innerText = "default value";
            string str = "Verdana";
            Color black = Color.Black;
            float single = 2f;
            double num = 20;
            double num1 = 10;
            pointF = new PointF();
            StringFormat standardStringFormat = new StringFormat();
            foreach (XmlNode childNode in node.ChildNodes)
            {
                string lower = childNode.Name.ToLower();
                if (lower != null)
                {
                    switch (lower)
                    {
                        case "insertionpoint":
                            {
                                pointF.X = float.Parse(childNode.SelectSingleNode("xValue").InnerText);
                                pointF.Y = float.Parse(childNode.SelectSingleNode("yValue").InnerText);
                                continue;
                            }
                        case "width":
                            {
                                num = double.Parse(childNode.InnerText);
                                continue;
                            }
                        case "height":
                            {
                                num1 = double.Parse(childNode.InnerText);
                                continue;
                            }
                        case "value":
                            {
                                innerText = childNode.InnerText;
                                continue;
                            }
                        case "horizontal":
                            {
                                switch (childNode.InnerText.ToUpper())
                                {
                                    case "L":
                                        {
                                            standardStringFormat.Alignment = StringAlignment.Near;
                                            break;
                                        }
                                    case "R":
                                        {
                                            standardStringFormat.Alignment = StringAlignment.Far;
                                            break;
                                        }
                                    case "M":
                                        {
                                            standardStringFormat.Alignment = StringAlignment.Center;
                                            break;
                                        }
                                }
                                continue;
                            }
                        case "vertical":
                            {
                                switch (childNode.InnerText.ToUpper())
                                {
                                    case "U":
                                    {
                                        standardStringFormat.LineAlignment = StringAlignment.Near;
                                        break;
                                        }
                                    case "M":
                                    {
                                        standardStringFormat.LineAlignment = StringAlignment.Center;
                                        break;
                                        }
                                    // Both D and B select the bottom edge (Far); U is the top and
                                    // M the centre.
                                    case "D":
                                    case "B":
                                        {
                                            standardStringFormat.LineAlignment = StringAlignment.Far;
                                            break;
                                        }
                                }
                                continue;
                            }
                        case "font":
                            {
                                str = childNode.SelectSingleNode("family").InnerText;
                                single = float.Parse(childNode.SelectSingleNode("size").InnerText);
                                // The colour is hex ARGB read by Convert.ToInt32 with base 16,
                                // which takes eight digits as a two's-complement value. FF000000
                                // gives -16777216, which is opaque black. A six-digit value such
                                // as 0000FF leaves alpha at 0, so that blue is fully transparent.
                                black = Color.FromArgb(Convert.ToInt32(childNode.SelectSingleNode("color").InnerText, 16));
                                continue;
                            }
                        default:
                            {
                                continue;
                            }
                    }
                    
                }
            }
            // The same parsed StringFormat is both passed to the constructor and assigned to
            // Alignments, so Alignments ends up as this instance whatever the constructor did with
            // it.
            return new DrawableText(innerText, str, single, num, num1, pointF, standardStringFormat)
            {
                Alignments = standardStringFormat,
                MyFontColor = black
            };
        }

        /// <summary>
        /// Parses the text and sets Relative when a relative attribute is present (its value is not
        /// read). It then applies every replacement to TextToPrint by plain string substitution, in
        /// the dictionary's enumeration order. Example: TextToPrint 'Page {N}' with {N}→3 becomes
        /// 'Page 3'. Because substitutions run one after another, a value that contains another key
        /// can itself be replaced by a later entry. A null dictionary makes the foreach throw.
        /// </summary>
        private static DrawableText GetDrawableText(XmlNode node, Dictionary<string, string> replacements)
        {
            DrawableText drawableText = GetDrawableText(node);
            if (node.Attributes.Count > 0)
            {
                if (drawableText != null)
                {
                    foreach (XmlAttribute attribute in node.Attributes)
                    {
                        if (attribute.Name.ToLower().Trim() != "relative")
                        {
                            continue;
                        }
                        drawableText.Relative = true;
                    }
                }
            }
            drawableText.Replacements = replacements;
            foreach (KeyValuePair<string, string> replacement in drawableText.Replacements)
            {
                drawableText.TextToPrint = drawableText.TextToPrint.Replace(replacement.Key, replacement.Value);
            }
            return drawableText;
        }


	/// <summary>
	/// Parses like GetDrawableText, with the same defaults and case-insensitive element names, and
	/// adds a fillcolor child; it returns a DrawableTextBox. The fill colour starts as Color.White
	/// and is handed to the result only when it differs from that.
	/// </summary>
	private static DrawableTextBox GetDrawableTextBox(System.Xml.XmlNode node)
{
	var strDef = "default value";
	var strDefFont = "Verdana";
	float fDeffontSize = 2;
	var defColorFont = Color.Black;
	var defColorFill = Color.White;
	double offsetX = 20;
	double offsetY = 10;
	var insPoint = new PointF();
	var align = new StringFormat();

	foreach (XmlNode node1 in node.ChildNodes)
	{
		switch (node1.Name.ToLower())
		{
			case "insertionpoint":
				insPoint.X = float.Parse(node1.SelectSingleNode("xValue").InnerText);
				insPoint.Y = float.Parse(node1.SelectSingleNode("yValue").InnerText);
				break;
			case "width":
				offsetX = double.Parse(node1.InnerText);
				break;
			case "height":
				offsetY = double.Parse(node1.InnerText);
				break;
			case "value":
				strDef = node1.InnerText;
				break;
			case "horizontal":
				switch (node1.InnerText.ToUpper())
				{
					case "L":
						align.Alignment = StringAlignment.Near;
						break;
					case "R":
						align.Alignment = StringAlignment.Far;
						break;
					case "M":
						align.Alignment = StringAlignment.Center;
						break;
				}
				break;
			case "fillcolor":
				defColorFill = Color.FromArgb(Convert.ToInt32(node1.InnerText, 16));
				break;
			case "vertical":
				switch (node1.InnerText.ToUpper())
				{
					case "U":
						align.LineAlignment = StringAlignment.Near;
						break;
					case "M":    //center      
						align.LineAlignment = StringAlignment.Center;
						break;
					case "D":
					case "B":    //bottom        
						align.LineAlignment = StringAlignment.Far;
						break;
				}
				break;
			case "font":
				strDefFont = node1.SelectSingleNode("family").InnerText;
				fDeffontSize = float.Parse(node1.SelectSingleNode("size").InnerText);
				defColorFont = Color.FromArgb(Convert.ToInt32(node1.SelectSingleNode("color").InnerText, 16));
				break;
			default:
				break;
		}
	}

	// As in GetDrawableText, Alignments is assigned the parsed StringFormat after construction, so
	// it holds this instance whatever the constructor kept.
	var txt = new DrawableTextBox(strDef, strDefFont, fDeffontSize, offsetX, offsetY, insPoint, align);
	txt.Alignments = align;
	txt.MyFontColor = defColorFont;
	// Color equality also compares whether a colour is a named known colour, so a parsed FFFFFFFF
	// is not equal to Color.White and is still assigned. Only a textbox with no fillcolor element
	// leaves FillColor at its constructor default.
	if (defColorFill != Color.White) txt.FillColor = defColorFill;

	return txt;
}

        /// <summary>
        /// Follows the same steps as the text wrapper. The presence of a relative attribute sets
        /// Relative, then each replacement is substituted into TextToPrint in enumeration order, so
        /// the same ordering and null-dictionary rules apply.
        /// </summary>
        private static DrawableTextBox GetDrawableTextBox(System.Xml.XmlNode node, Dictionary<string, string> replacements)
        {
            DrawableTextBox rez = GetDrawableTextBox(node);
            if (node.Attributes.Count > 0 && rez != null)
                foreach (XmlAttribute attr in node.Attributes)
                    if (attr.Name.ToLower().Trim() == "relative") rez.Relative = true;

            rez.Replacements = replacements;
            foreach (var replacement in rez.Replacements)
                rez.TextToPrint = rez.TextToPrint.Replace(replacement.Key, replacement.Value);
            return rez;
        }

        /// <summary>
        /// The header and content rows each get their own StringFormat instance, so one row's
        /// alignment does not change the other's.
        /// </summary>
        private static DrawableTable GetDrawableTable(XmlNode node)
        {
            // Element names are matched case-insensitively and unknown children are ignored. A
            // headrow or contentrow element must contain horizontal, vertical, height,
            // font/family, font/size, font/color and fillColor; a missing node makes the InnerText
            // read throw.
            var tmpTable = new DrawableTable();
            PointF insPoint;
            insPoint = new PointF();
            StringFormat strFormat = new StringFormat();
            foreach (XmlNode childNode in node.ChildNodes)
            {
                string innerText;
                string lower = childNode.Name.ToLower();
                if (lower != null)
                {
                    switch (lower)
                    {
                        case "insertionpoint":
                            {
                                insPoint.X = float.Parse(childNode.SelectSingleNode("xValue").InnerText);
                                insPoint.Y = float.Parse(childNode.SelectSingleNode("yValue").InnerText);
                                break;
                            }
                        case "headrow":
                            {
                                strFormat = new StringFormat();
                                innerText = childNode.SelectSingleNode("horizontal").InnerText;
                                string str = childNode.SelectSingleNode("vertical").InnerText;
                                tmpTable.HeaderHeight = double.Parse(childNode.SelectSingleNode("height").InnerText);
                                tmpTable.HeaderFontFamily = childNode.SelectSingleNode("font/family").InnerText;
                                tmpTable.HeaderFontSize = double.Parse(childNode.SelectSingleNode("font/size").InnerText);
                                tmpTable.HeaderFontColor = Color.FromArgb(Convert.ToInt32(childNode.SelectSingleNode("font/color").InnerText, 16));
                                tmpTable.HeaderFillColor = Color.FromArgb(Convert.ToInt32(childNode.SelectSingleNode("fillColor").InnerText, 16));
                                // Horizontal codes are upper-cased before matching, so 'm' and 'M'
                                // both centre the header text.
                                switch (innerText.ToUpper())
                                {
                                    case "L":
                                        {
                                            strFormat.Alignment = StringAlignment.Near;
                                            break;
                                        }
                                    case "R":
                                        {
                                            strFormat.Alignment = StringAlignment.Far;
                                            break;
                                        }
                                    case "M":
                                        {
                                            strFormat.Alignment = StringAlignment.Center;
                                            break;
                                        }
                                }
                                // Vertical codes are compared as written, unlike the horizontal
                                // ones. A lower-case 'm' matches no case and falls to default,
                                // leaving LineAlignment at its StringFormat default of Near.
                                switch (str)
                                {
                                    case "U":
                                        {
                                            strFormat.LineAlignment = StringAlignment.Near;
                                            tmpTable.HeaderRowAlignments = strFormat;
                                            break;
                                        }
                                    case "M":
                                        {
                                            strFormat.LineAlignment = StringAlignment.Center;
                                            tmpTable.HeaderRowAlignments = strFormat;
                                            break;
                                        }
                                    case "D":
                                    case "B":
                                        {
                                            strFormat.LineAlignment = StringAlignment.Far;
                                            tmpTable.HeaderRowAlignments = strFormat;
                                            break;
                                        }
                                    // An unrecognised vertical code still assigns the row's
                                    // format, keeping whatever line alignment it already had.
                                    default:
                                        {
                                            tmpTable.HeaderRowAlignments = strFormat;
                                            break;
                                        }
                                }
                                break;
                            }
                        case "contentrow":
                            {
                                strFormat = new StringFormat();
                                innerText = childNode.SelectSingleNode("horizontal").InnerText;
                                string str1 = childNode.SelectSingleNode("vertical").InnerText;
                                tmpTable.ContentHeight = double.Parse(childNode.SelectSingleNode("height").InnerText);
                                tmpTable.ContentFontFamily = childNode.SelectSingleNode("font/family").InnerText;
                                tmpTable.ContentFontSize = double.Parse(childNode.SelectSingleNode("font/size").InnerText);
                                tmpTable.ContentFontColor = Color.FromArgb(Convert.ToInt32(childNode.SelectSingleNode("font/color").InnerText, 16));
                                tmpTable.ContentFillColor = Color.FromArgb(Convert.ToInt32(childNode.SelectSingleNode("fillColor").InnerText, 16));
                                switch (innerText.ToUpper())
                                {
                                    case "L":
                                        {
                                            strFormat.Alignment = StringAlignment.Near;
                                            break;
                                        }
                                    case "R":
                                        {
                                            strFormat.Alignment = StringAlignment.Far;
                                            break;
                                        }
                                    case "M":
                                        {
                                            strFormat.Alignment = StringAlignment.Center;
                                            break;
                                        }
                                }
                                // As in the header row, the vertical code here is case-sensitive
                                // while the horizontal one is upper-cased first.
                                switch (str1)
                                {
                                    case "U":
                                        {
                                            strFormat.LineAlignment = StringAlignment.Near;
                                            tmpTable.ContentRowAlignments = strFormat;
                                            break;
                                        }
                                    case "M":
                                        {
                                            strFormat.LineAlignment = StringAlignment.Center;
                                            tmpTable.ContentRowAlignments = strFormat;
                                            break;
                                        }
                                    case "D":
                                    case "B":
                                        {
                                            strFormat.LineAlignment = StringAlignment.Far;
                                            tmpTable.ContentRowAlignments = strFormat;
                                            break;
                                        }
                                    default:
                                        {
                                            tmpTable.ContentRowAlignments = strFormat;
                                            break;
                                        }
                                }
                                break;
                            }
                        // The top-level value, width and height fill StrValue, Width and
                        // MaxHeight. This height is separate from the HeaderHeight and
                        // ContentHeight read inside the row elements.
                        case "value":
                            {
                                tmpTable.StrValue = childNode.InnerText;
                                break;
                            }
                        case "width":
                            {
                                tmpTable.Width = double.Parse(childNode.InnerText);
                                break;
                            }
                        case "height":
                            {
                                tmpTable.MaxHeight = double.Parse(childNode.InnerText);
                                break;
                            }
                        // Column formatting rules are parsed into a name/type/format DataTable. A
                        // repeated specialsformats element replaces the earlier table.
                        case "specialsformats":
                            {
                                tmpTable.SpecialFormats = GetSpecialFormats(childNode);
								break;
                            }
                    }
                   
                }
            }
            // The point is assigned once, after the loop. When several insertionpoint elements
            // appear the last one wins, and with none it stays at (0,0).
            tmpTable.InsertPoint = insPoint;
            return tmpTable;
        }
        /// <summary>
        /// Sets Relative from the attribute's presence and attaches the replacements, without
        /// applying them to any value read here.
        /// </summary>
        private static DrawableTable GetDrawableTable(XmlNode node, Dictionary<string, string> replacements)
        {
            DrawableTable drawableTable = GetDrawableTable(node);
            if (node.Attributes.Count > 0)
            {
                if (drawableTable != null)
                {
                    foreach (XmlAttribute attribute in node.Attributes)
                    {
                        if (attribute.Name.ToLower().Trim() != "relative")
                        {
                            continue;
                        }
                        drawableTable.Relative = true;
                    }
                }
            }
            drawableTable.Replacements = replacements;
            return drawableTable;
        }

        /// <summary>
        /// Unlike the other readers, element names here are compared case-sensitively.
        /// 'insertionPoint', 'propertyHeight', 'propertyName', 'propertyValue' and 'data' must be
        /// written exactly so; 'PropertyName', for example, is ignored. The alignment codes are
        /// case-sensitive too. The propertyName and propertyValue elements each require horizontal,
        /// vertical, fillColor, font/color, font/family, font/size and width children, or reading
        /// InnerText throws.
        /// </summary>
        private static DrawableProperties GetDrawableProperties(XmlNode node)
        {
            DrawableProperties drawableProperty = new DrawableProperties();
            foreach (XmlNode childNode in node.ChildNodes)
            {
                string name = childNode.Name;
                string str = name;
                if (name != null)
                {
                    switch (str)
                    {
                        case "insertionPoint":
                            {
                                drawableProperty.InsertPoint = new PointF(float.Parse(childNode.SelectSingleNode("xValue").InnerText), float.Parse(childNode.SelectSingleNode("yValue").InnerText));
                                continue;
                            }

                        case "propertyHeight":
                            {
                                drawableProperty.PropertyHeight = float.Parse(childNode.InnerText);
                                continue;
                            }

                        case "propertyName":
                            {
                                // A fresh StringFormat is created for each propertyName element,
                                // so a repeated element starts again from default alignments
                                // instead of merging with the previous one.
                                drawableProperty.PropertyNameAlignments = new StringFormat();
                                string innerText = childNode.SelectSingleNode("horizontal").InnerText;
                                string str1 = innerText;
                                if (innerText != null)
                                {
                                    switch (str1)
                                    {
                                        case "L":
                                            {
                                                drawableProperty.PropertyNameAlignments.Alignment = StringAlignment.Near;
                                                break;
                                            }

                                        case "R":
                                            {
                                                drawableProperty.PropertyNameAlignments.Alignment = StringAlignment.Far;
                                                break;
                                            }

                                        case "M":
                                            {
                                                drawableProperty.PropertyNameAlignments.Alignment = StringAlignment.Center;
                                                break;
                                            }
                                    }
                                }
                                innerText = childNode.SelectSingleNode("vertical").InnerText;
                                str1 = innerText;
                                if (innerText != null)
                                {
                                    switch (str1)
                                    {
                                        case "U":
                                            {
                                                drawableProperty.PropertyNameAlignments.LineAlignment = StringAlignment.Near;
                                                break;
                                            }
                                        case "M":
                                            {
                                                drawableProperty.PropertyNameAlignments.LineAlignment = StringAlignment.Center;
                                                break;
                                            }
                                        case "D":
                                        case "B":
                                            {
                                                drawableProperty.PropertyNameAlignments.LineAlignment = StringAlignment.Far;
                                                break;
                                            }
                                    }
                                }
                                // Colours go through int.Parse with NumberStyles.HexNumber. Eight
                                // digits such as FF336699 give an opaque colour and six digits
                                // give alpha 0. A 0x prefix is rejected here, whereas the
                                // Convert.ToInt32 base-16 parsing used by the other readers
                                // accepts it.
                                drawableProperty.PropertyNameFillColor = Color.FromArgb(int.Parse(childNode.SelectSingleNode("fillColor").InnerText, NumberStyles.HexNumber));
                                drawableProperty.PropertyNameFontColor = Color.FromArgb(int.Parse(childNode.SelectSingleNode("font/color").InnerText, NumberStyles.HexNumber));
                                drawableProperty.PropertyNameFontFamily = childNode.SelectSingleNode("font/family").InnerText;
                                drawableProperty.PropertyNameFontSize = float.Parse(childNode.SelectSingleNode("font/size").InnerText);
                                drawableProperty.PropertyNameWidth = float.Parse(childNode.SelectSingleNode("width").InnerText);
                                continue;
                            }

                        case "propertyValue":
                            {
                                drawableProperty.PropertyValueAlignments = new StringFormat();
                                string innerText1 = childNode.SelectSingleNode("horizontal").InnerText;
                                string str2 = innerText1;
                                if (innerText1 != null)
                                {
                                    switch (str2)
                                    {
                                        case "L":
                                            {
                                                drawableProperty.PropertyValueAlignments.Alignment = StringAlignment.Near;
                                                break;
                                            }

                                        case "R":
                                            {
                                                drawableProperty.PropertyValueAlignments.Alignment = StringAlignment.Far;
                                                break;
                                            }
                                        case "M":
                                            {
                                                drawableProperty.PropertyValueAlignments.Alignment = StringAlignment.Center;
                                                break;
                                            }
                                    }
                                }
                                innerText1 = childNode.SelectSingleNode("vertical").InnerText;
                                str2 = innerText1;
                                if (innerText1 != null)
                                {
                                    switch (str2)
                                    {
                                        case "U":
                                            {
                                                drawableProperty.PropertyValueAlignments.LineAlignment = StringAlignment.Near;
                                                break;
                                            }
                                        case "M":
                                            {
                                                drawableProperty.PropertyValueAlignments.LineAlignment = StringAlignment.Center;
                                                break;
                                            }
                                        case "D":
                                        case "B":
                                            {
                                                drawableProperty.PropertyValueAlignments.LineAlignment = StringAlignment.Far;
                                                break;
                                            }
                                    }
                                }
                                drawableProperty.PropertyValueFillColor = Color.FromArgb(int.Parse(childNode.SelectSingleNode("fillColor").InnerText, NumberStyles.HexNumber));
                                drawableProperty.PropertyValueFontColor = Color.FromArgb(int.Parse(childNode.SelectSingleNode("font/color").InnerText, NumberStyles.HexNumber));
                                drawableProperty.PropertyValueFontFamily = childNode.SelectSingleNode("font/family").InnerText;
                                drawableProperty.PropertyValueFontSize = float.Parse(childNode.SelectSingleNode("font/size").InnerText);
                                drawableProperty.PropertyValueWidth = float.Parse(childNode.SelectSingleNode("width").InnerText);
                                continue;
                            }

                        case "data":
                            {
                                drawableProperty.Data = childNode.InnerText;
                                continue;
                            }
                    }


                }
            }
            return drawableProperty;
        }

        /// <summary>
        /// Sets Relative when a relative attribute is present and attaches the replacements;
        /// nothing is substituted at this step.
        /// </summary>
        private static DrawableProperties GetDrawableProperties(XmlNode node, Dictionary<string, string> replacements)
        {
            DrawableProperties drawableProperty = GetDrawableProperties(node);
            if (node.Attributes.Count > 0)
            {
                if (drawableProperty != null)
                {
                    foreach (XmlAttribute attribute in node.Attributes)
                    {
                        if (attribute.Name.ToLower().Trim() != "relative")
                        {
                            continue;
                        }
                        drawableProperty.Relative = true;
                    }
                }
            }
            drawableProperty.Replacements = replacements;
            return drawableProperty;
        }

        /// <summary>
        /// Each column child becomes one row of name, type and format, and other children are
        /// skipped. All three sub-elements are required, or reading InnerText throws. An element
        /// without column children gives an empty table that still has the three columns.
        /// </summary>
        private static DataTable GetSpecialFormats(XmlNode node)
        {
            DataTable dataTable = new DataTable("SpecialFormats");
            DataColumn dataColumn = new DataColumn("name", typeof(string));
            DataColumn dataColumn1 = new DataColumn("type", typeof(string));
            DataColumn dataColumn2 = new DataColumn("format", typeof(string));
            dataTable.Columns.Add(dataColumn);
            dataTable.Columns.Add(dataColumn1);
            dataTable.Columns.Add(dataColumn2);
            foreach (XmlNode childNode in node.ChildNodes)
            {
                if (childNode.Name.ToLower() != "column")
                {
                    continue;
                }
                DataRow dataRow = dataTable.NewRow();
                dataRow.SetField<string>("name", childNode.SelectSingleNode("name").InnerText);
                dataRow.SetField<string>("type", childNode.SelectSingleNode("type").InnerText);
                dataRow.SetField<string>("format", childNode.SelectSingleNode("format").InnerText);
                dataTable.Rows.Add(dataRow);
            }
            return dataTable;
		}
		#endregion

		#region DrawableForm
		/// <summary>
		/// Builds the form from an already parsed root. Child elements are matched
		/// case-insensitively: settings sets the offset and orientation, and header, foot and
		/// contents each collect their drawable children. A drawable directly under the root goes
		/// into the contents list. Sections may repeat, and their drawables are appended in
		/// document order. Unknown children are ignored.
		/// </summary>
		public static DrawableForm GetDrawableForm(XmlNode node, DataTable dataTable, Dictionary<string, string> replacements)
		{
			var headerDrawables = new List<IDrawable>();
			var contentsDrawables = new List<IDrawable>();
			var footerDrawables = new List<IDrawable>();

			// currentList is never reassigned, so root-level drawable elements always land in the
			// contents composite. They sit among the contents section's own drawables in document
			// order.
			var currentList = contentsDrawables;

			var rez = new DrawableForm();
			PointF tmpOffset = new PointF(0, 0);
			foreach (XmlNode childNode in node.ChildNodes)
			{
				string str = childNode.Name.ToLower();

				switch (str)
				{
					case "settings":
						{
							foreach (DataRow row in GetSettings(childNode).AsEnumerable())
								switch (row.Field<string>("Name"))
								{
									case "offset.xValue":
										// float.Parse uses the current culture. Only the axes
										// present are changed, so a settings block with only
										// xValue 5 gives an offset of (5, 0).
										tmpOffset.X = float.Parse(row.Field<string>("value"));
										break;
									case "offset.yValue":
										tmpOffset.Y = float.Parse(row.Field<string>("value"));
										break;
									case "orientation":
										// Stored lower-cased, so 'Landscape' becomes 'landscape'.
										// With repeated settings, the last value is kept.
										rez.Orientation = row.Field<string>("value").ToLower();
										break;
								}
							break;
						}
					case "header":
						foreach (XmlNode drawNode in childNode.ChildNodes)
							if (drawNode.Name.ToLower() == "drawable")
								headerDrawables.Add(ProcessDrawableNode(drawNode, dataTable, replacements));
						break;

					case "foot":
						// Set before the section's drawables are processed, so each of them, and
						// any table filler among them, receives this value. Because the property
						// is static, the value outlasts the section.
						BottomPadding = 2;
						foreach (XmlNode drawNode in childNode.ChildNodes)
							if (drawNode.Name.ToLower() == "drawable")
								footerDrawables.Add(ProcessDrawableNode(drawNode, dataTable, replacements));
						break;
					case "contents":
						BottomPadding = 12;
						foreach (XmlNode drawNode in childNode.ChildNodes)
							if (drawNode.Name.ToLower() == "drawable")
								contentsDrawables.Add(ProcessDrawableNode(drawNode, dataTable, replacements));
						break;
					case "drawable":
						currentList.Add(ProcessDrawableNode(childNode, dataTable, replacements));
						break;
				}
			}
			rez.Offset = tmpOffset;
			var tmpHeader = new DrawableComposite();
			// ProcessDrawableNode returns null for an unknown type. Those entries are dropped
			// here, so an unrecognised drawable does not appear in any composite.
			foreach (IDrawable drawObject in headerDrawables)
			{
				if (drawObject != null)
					tmpHeader.AddObject(drawObject);
			}
			var tmpContents = new DrawableComposite();
			foreach (IDrawable drawObject in contentsDrawables)
			{
				if (drawObject != null)
					tmpContents.AddObject(drawObject);
			}
			var tmpFooter = new DrawableComposite();
			foreach (IDrawable drawObject in footerDrawables)
			{
				if (drawObject != null)
					tmpFooter.AddObject(drawObject);
			}
			// All three composites are assigned even when empty, so a form returned from here has
			// non-null Header, Contents and Footer.
			rez.Header = tmpHeader;
			rez.Contents = tmpContents;
			rez.Footer = tmpFooter;
			return rez;
		}

		/// <summary>
		/// The file is read as UTF-8 and passed through a string, so an encoding declared inside
		/// the XML does not change how the bytes are decoded. The root element is the form root,
		/// so a leading XML declaration or comment is skipped.
		/// </summary>
		public static DrawableForm GetDrawableForm(string path, DataTable dataTable, Dictionary<string, string> replacements)
{
	XmlDocument xmlDocument = new XmlDocument();
	StringReader stringReader = new StringReader(File.ReadAllText(path, Encoding.UTF8));
	// XmlDocument.Load throws XmlException on malformed text, and File.ReadAllText throws when the
	// path cannot be read. Neither exception is caught here.
	xmlDocument.Load(stringReader);
	return GetDrawableForm(xmlDocument.DocumentElement,
		dataTable, replacements);
}

/// <summary>
/// The configuration value must hold the whole XML template. The root element is used as the
/// form root.
/// </summary>
public static DrawableForm GetDrawableForm(SimpleConfiguration configuration, string key, DataTable dataTable, Dictionary<string, string> replacements)
{
	XmlDocument xmlDocument = new XmlDocument();
	// Whatever GetValue returns must be a complete XML document. A null value makes the
	// StringReader constructor throw ArgumentNullException.
	StringReader stringReader =
		new StringReader(configuration.GetValue(key));
	xmlDocument.Load(stringReader);
	return GetDrawableForm(xmlDocument.DocumentElement,
		dataTable, replacements);
}

/// <summary>
/// Handles sections like the DataTable overload, except that drawables are built through the
/// IStorage variant of ProcessDrawableNode. The padding values also differ: 0 for foot and 10 for
/// contents. Root-level drawables again go to the contents list, and null results are dropped when
/// the composites are built. When storage is null, the text, textbox and image drawables keep what
/// the template gave them.
/// </summary>
public static DrawableForm GetDrawableForm(XmlNode node, IStorage storage, Dictionary<string, string> replacements)
{
	var headerDrawables = new List<IDrawable>();
	var contentsDrawables = new List<IDrawable>();
	var footerDrawables = new List<IDrawable>();

	var currentList = contentsDrawables;

	var rez = new DrawableForm();
	PointF tmpOffset = new PointF(0, 0);
	foreach (XmlNode childNode in node.ChildNodes)
	{
		string str = childNode.Name.ToLower();

		switch (str)
		{
			case "settings":
			{
				foreach (DataRow row in GetSettings(childNode).AsEnumerable())
					switch (row.Field<string>("Name"))
					{
						case "offset.xValue":
							tmpOffset.X = float.Parse(row.Field<string>("value"));
							break;
						case "offset.yValue":
							tmpOffset.Y = float.Parse(row.Field<string>("value"));
							break;
						case "orientation":
							rez.Orientation = row.Field<string>("value").ToLower();
							break;
					}
				break;
			}
			case "header":
				foreach (XmlNode drawNode in childNode.ChildNodes)
					if (drawNode.Name.ToLower() == "drawable")
						headerDrawables.Add(ProcessDrawableNode(drawNode, storage, replacements));
				break;

			case "foot":
				// Set before this section's drawables, so they get 0, while contents drawables get
				// 10. A header processed after either section keeps the last value set.
				BottomPadding = 0;
				foreach (XmlNode drawNode in childNode.ChildNodes)
					if (drawNode.Name.ToLower() == "drawable")
						footerDrawables.Add(ProcessDrawableNode(drawNode, storage, replacements));
				break;
			case "contents":
				BottomPadding = 10;
				foreach (XmlNode drawNode in childNode.ChildNodes)
					if (drawNode.Name.ToLower() == "drawable")
						contentsDrawables.Add(ProcessDrawableNode(drawNode, storage, replacements));
				break;
			case "drawable":
				currentList.Add(ProcessDrawableNode(childNode, storage, replacements));
				break;
		}
	}
	rez.Offset = tmpOffset;
	var tmpHeader = new DrawableComposite();
	foreach (IDrawable drawObject in headerDrawables)
	{
		if (drawObject != null)
			tmpHeader.AddObject(drawObject);
	}
	var tmpContents = new DrawableComposite();
	foreach (IDrawable drawObject in contentsDrawables)
	{
		if (drawObject != null)
			tmpContents.AddObject(drawObject);
	}
	var tmpFooter = new DrawableComposite();
	foreach (IDrawable drawObject in footerDrawables)
	{
		if (drawObject != null)
			tmpFooter.AddObject(drawObject);
	}
	rez.Header = tmpHeader;
	rez.Contents = tmpContents;
	rez.Footer = tmpFooter;
	return rez;
}

/// <summary>
/// Reads the file as UTF-8 text and hands the root element to the node overload, mirroring the
/// DataTable file overload.
/// </summary>
public static DrawableForm GetDrawableForm(string path, IStorage storage, Dictionary<string, string> replacements)
{
	XmlDocument xmlDocument = new XmlDocument();
	StringReader stringReader = new StringReader(File.ReadAllText(path, Encoding.UTF8));
	xmlDocument.Load(stringReader);
	return GetDrawableForm(xmlDocument.DocumentElement,
		storage, replacements);
}

/// <summary>
/// The configuration value under key must hold a whole XML document. A null value makes
/// StringReader throw before any parsing.
/// </summary>
public static DrawableForm GetDrawableForm(SimpleConfiguration configuration, string key, IStorage storage, Dictionary<string, string> replacements)
{
	XmlDocument xmlDocument = new XmlDocument();
	StringReader stringReader =
		new StringReader(configuration.GetValue(key));
	xmlDocument.Load(stringReader);
	// As with the file overload, the root element is the node handed on as the form
	// root.
	return GetDrawableForm(xmlDocument.DocumentElement,
		storage, replacements);
}
#endregion

/// <summary>
/// Builds one drawable from a drawable element, using the DataTable as the data source. The
/// required type child is read case-insensitively; a missing type child makes InnerText throw. A
/// type other than text, textbox, image, table or properties yields null, which the caller drops.
/// For table and properties, fill is called before the drawable is returned.
/// </summary>
private static IDrawable ProcessDrawableNode(XmlNode node, DataTable dataTable, Dictionary<string, string> replacements)
{
	IDrawable drawable = null;
	if (node.Name.ToLower() == "drawable")
	{
		var str = node.SelectSingleNode("type").InnerText.ToLower();
		switch (str)
		{
			case "text":
			{
				drawable = GetDrawableText(node, replacements);
				break;
			}
			case "textbox":
			{
				drawable = GetDrawableTextBox(node, replacements);
				break;
			}
			case "image":
			{
				drawable = GetDrawableBitmap(node, replacements);
				break;
			}
			case "table":
				{
					drawable = GetDrawableTable(node, replacements);
					// The filler receives the current BottomPadding before fill runs, so the
					// padding in effect for this section is the one it uses.
					new DrawableTableFiller((DrawableTable)drawable, dataTable) { BottomPadding = BottomPadding }.fill();
					break;
				}
			case "properties":
				{
					drawable = GetDrawableProperties(node, replacements);
					var properties = new DrawablePropertiesFiller((DrawableProperties)drawable, dataTable);
					properties.fill();
					break;
				}
		}
		if (drawable != null)
		{
			// Padding and the relative flag are set after filling. Setting Relative from the
			// attribute here gives the same result as in the Get* wrappers, so a drawable carrying
			// the attribute ends up Relative.
			drawable.BottomPadding = BottomPadding;
			foreach (XmlAttribute attribute in node.Attributes)
				if (attribute.Name.ToLower().Trim() == "relative") drawable.Relative = true;
		}
	}
	return drawable;
}

/// <summary>
/// Storage-backed counterpart of the method above, with the same type dispatch and null result for
/// unknown types. Here Relative comes only from the Get* wrappers, since no attribute loop runs
/// after the switch.
/// </summary>
private static IDrawable ProcessDrawableNode(XmlNode node, IStorage storage, Dictionary<string, string> replacements)
{
	IDrawable drawable = null;
	if (node.Name.ToLower() == "drawable")
	{
		var str = node.SelectSingleNode("type").InnerText.ToLower();
		switch (str)
		{
			case "text":
			{
				drawable = GetDrawableText(node, replacements);
				// StrValue is used as a storage key, and the stored string replaces TextToPrint,
				// overwriting the text the replacements were applied to. For example, a StrValue
				// of 'customer.name' prints whatever storage.ReadString returns for that key.
				if (storage != null)
					((DrawableText)drawable).TextToPrint = storage.ReadString(((DrawableText)drawable).StrValue);
				break;
			}
			case "textbox":
			{
				drawable = GetDrawableTextBox(node, replacements);
				if (storage != null)
					((DrawableTextBox)drawable).TextToPrint = storage.ReadString(((DrawableTextBox)drawable).StrValue);
				break;
			}
			case "image":
			{
				drawable = GetDrawableBitmap(node, replacements);
				// The template's file name is used as a storage key only when it is non-blank. The
				// stored result replaces it only when it is non-blank and is not 'System.Byte[]',
				// the text a byte array yields from ToString. A stored binary value therefore
				// leaves the original file name in place.
				if (storage != null && string.IsNullOrWhiteSpace(((DrawableBitmap)drawable).FileName) == false)
				{
					var tmp = storage.ReadString(((DrawableBitmap)drawable).FileName);
					if (string.IsNullOrWhiteSpace(tmp) == false && tmp != "System.Byte[]")
						((DrawableBitmap)drawable).FileName = tmp;
				}

				break;
			}
			case "table":
				{
					drawable = GetDrawableTable(node, replacements);
					// The filler receives the current BottomPadding and the storage reference as
					// given, and fill runs before the drawable is returned.
					new DrawableTableFiller((DrawableTable)drawable, storage) { BottomPadding = BottomPadding }.fill();
					break;
				}
			case "properties":
				{
					drawable = GetDrawableProperties(node, replacements);
					var properties = new DrawablePropertiesFiller((DrawableProperties)drawable, storage);
					properties.fill();
					break;
				}
		}
		if (drawable != null)
		{
			// Only the padding is stamped here. Unlike the DataTable variant, no attribute check
			// follows.
			drawable.BottomPadding = BottomPadding;
		}
	}
	return drawable;
}
}
}
