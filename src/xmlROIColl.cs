/*
 * Maps ROI collections to and from an XML file through XmlSerializer. roi_coll is the root, with
 * mode and name attributes and one roi element whose children are circle, ellipse, rect1, rect2 or
 * arb_region items. Writing runs an ROIDoc through MakeROICollfromDoc and then Save; reading runs
 * Load and then MakeROIDocfromColl, where each item's MakeROIObj builds the matching shape class.
 * During that step the complement attribute becomes the shape's OperatorFlag, and the ellipse and
 * rect2 items convert their stored angle from degrees into the shape's negated radians.
 */
namespace HalROIs
{
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategory("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class roi_coll
    {

        /// <summary>
        /// The single roi element; MakeROIDocfromColl reads it without a null check, so a file
        /// being loaded must contain it.
        /// </summary>
        private roi_collRoi roiField;

        /// <summary>
        /// Written as the mode attribute; roiMode has only the member region, so that is the one
        /// value a file can hold, and an absent attribute also reads as region.
        /// </summary>
        private roiMode modeField;

        private string nameField;

        //-------------------------------------------------------
        // Save collection to XML file
        //-------------------------------------------------------
        public static void Save(string fileName, roi_coll rois)
        {
            // With the root attribute's empty namespace, the document element is written as
            // roi_coll with no namespace.
            System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(roi_coll));
            // FileMode.Create makes a new file or truncates an existing one, so earlier contents
            // are replaced.
            System.IO.FileStream fs = new System.IO.FileStream(fileName, System.IO.FileMode.Create);
            serializer.Serialize(fs, rois);
            fs.Close();
        }

        //-------------------------------------------------------
        // Load collection from XML file
        //-------------------------------------------------------
        public static roi_coll Load(string fileName)
        {
            System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(roi_coll));
            System.IO.FileStream fs = new System.IO.FileStream(fileName, System.IO.FileMode.Open);
            // DtdProcessing.Prohibit makes a file with a DOCTYPE fail to load instead of being
            // processed, and the null resolver keeps the reader from fetching any external
            // resource.
            System.Xml.XmlReaderSettings settings = new System.Xml.XmlReaderSettings();
            settings.DtdProcessing = System.Xml.DtdProcessing.Prohibit;
            settings.XmlResolver = null;
            System.Xml.XmlReader reader = System.Xml.XmlReader.Create(fs, settings);
            // Malformed XML or values that do not fit their types, such as an unknown enum name,
            // make Deserialize throw InvalidOperationException; the file is closed either way.
            roi_coll rc;
            try
            {
                rc = (roi_coll)serializer.Deserialize(reader);
            }
            finally
            {
                reader.Close();
                fs.Close();
            }
            return rc;
        }

        //-------------------------------------------------------
        // Make collection data from ROI document
        //-------------------------------------------------------
        public static roi_coll MakeROICollfromDoc(ROIDoc roiDoc)
        {
            // Mode and document name go on the root, and the ROI name goes on the roi element.
            roi_coll rc = new roi_coll();
            rc.mode = roiDoc.roiMode;
            rc.name = roiDoc.DocName;
            rc.roi = new roi_collRoi();
            rc.roi.name = roiDoc.ROIName;
            // Items follow the document's list order, one per ROI, each built by that ROI's own
            // MakeROICollObj.
            foreach (ROI r in roiDoc.ROIs)
            {
                rc.roi.Items.Add(r.MakeROICollObj());
            }
            // The first item's operation is forced to none whatever MakeROICollObj set; later
            // items keep theirs. An empty list skips this and yields an empty roi element.
            if (rc.roi.Items.Count > 0)
            {
                rc.roi.Items[0].operation = roiOperation.none;
            }
            return rc;
        }

        //-------------------------------------------------------
        // Make ROI document from collection data
        //-------------------------------------------------------
        public static ROIDoc MakeROIDocfromColl(roi_coll rc)
        {
            ROIDoc doc = new ROIDoc();
            doc.roiMode = rc.mode;
            doc.DocName = rc.name;
            // rc.roi must be set; a collection without a roi element leaves it null and this line
            // throws NullReferenceException.
            doc.ROIName = rc.roi.name;
            // A fresh list replaces whatever the new ROIDoc held, so the result holds only the
            // collection's items, in file order.
            doc.ROIs = new System.Collections.Generic.List<ROI>();
            foreach (roi_collRoiObj obj in rc.roi.Items)
            {
                // MakeROIObj is virtual: the element name chose the item class during Load, and
                // that class decides which ROI shape is built.
                doc.ROIs.Add(obj.MakeROIObj());
            }
            return doc;
        }

        //-------------------------------------------------------
        /// <remarks/>
        //-------------------------------------------------------
        public roi_collRoi roi
        {
            get
            {
                return this.roiField;
            }
            set
            {
                this.roiField = value;
            }
        }

        //-------------------------------------------------------
        /// <remarks/>
        //-------------------------------------------------------
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public roiMode mode
        {
            get
            {
                return this.modeField;
            }
            set
            {
                this.modeField = value;
            }
        }

        //-------------------------------------------------------
        /// <remarks/>
        //-------------------------------------------------------
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }
    }

    //-------------------------------------------------------
    /// <remarks/>
    //-------------------------------------------------------
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategory("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class roi_collRoi
    {

        /// <summary>
        /// Starts as an empty list so MakeROICollfromDoc can Add items without creating one first.
        /// </summary>
        private System.Collections.Generic.List<roi_collRoiObj> itemsField = new System.Collections.Generic.List<roi_collRoiObj>();

        private string nameField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("arb_region", typeof(roi_collRoiArb_region))]
        [System.Xml.Serialization.XmlElementAttribute("circle", typeof(roi_collRoiCircle))]
        [System.Xml.Serialization.XmlElementAttribute("ellipse", typeof(roi_collRoiEllipse))]
        [System.Xml.Serialization.XmlElementAttribute("rect1", typeof(roi_collRoiRect1))]
        [System.Xml.Serialization.XmlElementAttribute("rect2", typeof(roi_collRoiRect2))]
        public System.Collections.Generic.List<roi_collRoiObj> Items
        {
            // The XmlElement attributes above map each item's runtime class to an element name on
            // write and each element name back to a class on read; an item whose class is not
            // listed there cannot be serialized.
            get
            {
                return this.itemsField;
            }
            set
            {
                this.itemsField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategory("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class roi_collRoiObj
    {

        /// <summary>
        /// operation and complement are written as attributes holding the enum member name; when
        /// absent they read as the first members, none and no.
        /// </summary>
        private roiOperation operationField;

        private roiComplement complementField;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public roiOperation operation
        {
            get
            {
                return this.operationField;
            }
            set
            {
                this.operationField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public roiComplement complement
        {
            get
            {
                return this.complementField;
            }
            set
            {
                this.complementField = value;
            }
        }

        //------------------------------------------------------------------
        // Make ROI object from collection data
        //------------------------------------------------------------------
        public virtual ROI MakeROIObj()
        {
            // The base returns null; the circle, ellipse, rect1 and rect2 classes override it to
            // build their ROI.
            return null;
        }
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategory("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class roi_collRoiArb_region : roi_collRoiObj
    {

        /// <summary>
        /// Each entry is written as its own repeated data element, with no wrapper element around
        /// the array.
        /// </summary>
        private roi_collRoiArb_regionData[] dataField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("data")]
        public roi_collRoiArb_regionData[] data
        {
            get
            {
                return this.dataField;
            }
            set
            {
                this.dataField = value;
            }
        }
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategory("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class roi_collRoiArb_regionData
    {

        /// <summary>
        /// All three attributes are ushort, so text outside 0 to 65535 or with a fraction makes
        /// deserialization fail.
        /// </summary>
        private ushort ceField;

        private ushort rowField;

        private ushort cbField;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ushort ce
        {
            get
            {
                return this.ceField;
            }
            set
            {
                this.ceField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ushort row
        {
            get
            {
                return this.rowField;
            }
            set
            {
                this.rowField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ushort cb
        {
            get
            {
                return this.cbField;
            }
            set
            {
                this.cbField = value;
            }
        }
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategory("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class roi_collRoiCircle : roi_collRoiObj
    {
        /// <summary>
        /// The circle's data child; MakeROIObj dereferences it, so a circle element without one
        /// throws NullReferenceException on conversion.
        /// </summary>
        private roi_collRoiCircleData dataField;

        /// <remarks/>
        public roi_collRoiCircleData data
        {
            get
            {
                return this.dataField;
            }
            set
            {
                this.dataField = value;
            }
        }

        //------------------------------------------------------------------
        // Make ROI object from collection data
        //------------------------------------------------------------------
        public override ROI MakeROIObj()
        {
            ROICircle cir = new ROICircle();

            // complement yes gives MODE_ROI_NEG and no gives MODE_ROI_POS, replacing the
            // constructor's default flag.
            if (complement == roiComplement.yes)
                cir.OperatorFlag = ROIOpMode.MODE_ROI_NEG;
            else
                cir.OperatorFlag = ROIOpMode.MODE_ROI_POS;
            // Values are copied unchanged; a radius of 0 or less loads, but Exist reports the
            // circle absent and Paint skips it.
            cir.Row = data.row;
            cir.Column = data.col;
            cir.Radius = data.radius;

            return cir;
        }
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategory("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class roi_collRoiCircleData
    {

        /// <summary>
        /// Attribute values of the circle's data element: row and col become Row and Column, and
        /// radius becomes Radius.
        /// </summary>
        private double rowField;

        private double radiusField;

        private double colField;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double row
        {
            get
            {
                return this.rowField;
            }
            set
            {
                this.rowField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double radius
        {
            get
            {
                return this.radiusField;
            }
            set
            {
                this.radiusField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double col
        {
            get
            {
                return this.colField;
            }
            set
            {
                this.colField = value;
            }
        }
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategory("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class roi_collRoiEllipse : roi_collRoiObj
    {

        /// <summary>
        /// The ellipse's data child; like the circle, MakeROIObj needs it present.
        /// </summary>
        private roi_collRoiEllipseData dataField;

        /// <remarks/>
        public roi_collRoiEllipseData data
        {
            get
            {
                return this.dataField;
            }
            set
            {
                this.dataField = value;
            }
        }

        //------------------------------------------------------------------
        // Make ROI object from collection data
        //------------------------------------------------------------------
        public override ROI MakeROIObj()
        {
            ROIEllipse ell = new ROIEllipse();

            // Same complement rule as the circle: yes gives MODE_ROI_NEG, otherwise MODE_ROI_POS.
            if (complement == roiComplement.yes)
                ell.OperatorFlag = ROIOpMode.MODE_ROI_NEG;
            else
                ell.OperatorFlag = ROIOpMode.MODE_ROI_POS;
            ell.Row = data.row;
            ell.Column = data.col;
            // The file holds degrees; they are negated and turned into radians. For phi 30 this
            // gives Phi ≈ -0.5236, and ROIEllipse negates it again, handing +0.5236 to HALCON.
            ell.Phi = -data.phi * System.Math.PI / 180.0;
            ell.Radius1 = data.radius1;
            ell.Radius2 = data.radius2;

            return ell;
        }
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategory("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class roi_collRoiEllipseData
    {

        private double radius1Field;

        private double radius2Field;

        private double rowField;

        private double colField;

        /// <summary>
        /// Stored in degrees, unlike the radians held by ROIEllipse.Phi; the other four values are
        /// copied as they are.
        /// </summary>
        private double phiField;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double radius1
        {
            get
            {
                return this.radius1Field;
            }
            set
            {
                this.radius1Field = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double radius2
        {
            get
            {
                return this.radius2Field;
            }
            set
            {
                this.radius2Field = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double row
        {
            get
            {
                return this.rowField;
            }
            set
            {
                this.rowField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double col
        {
            get
            {
                return this.colField;
            }
            set
            {
                this.colField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double phi
        {
            get
            {
                return this.phiField;
            }
            set
            {
                this.phiField = value;
            }
        }
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategory("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class roi_collRoiRect1 : roi_collRoiObj
    {

        /// <summary>
        /// The rect1 item's data child, read by MakeROIObj without a null check.
        /// </summary>
        private roi_collRoiRect1Data dataField;

        /// <remarks/>
        public roi_collRoiRect1Data data
        {
            get
            {
                return this.dataField;
            }
            set
            {
                this.dataField = value;
            }
        }

        //------------------------------------------------------------------
        // Make ROI object from collection data
        //------------------------------------------------------------------
        public override ROI MakeROIObj()
        {
            ROIRectangle1 r1 = new ROIRectangle1();

            // Same complement rule as the other shapes.
            if (complement == roiComplement.yes)
                r1.OperatorFlag = ROIOpMode.MODE_ROI_NEG;
            else
                r1.OperatorFlag = ROIOpMode.MODE_ROI_POS;
            // Corners are copied as stored; ROIRectangle1.Exist then needs row2 > row1 and col2 >
            // col1, so row1 20 with row2 10 loads but is not painted.
            r1.Row1 = data.row1;
            r1.Column1 = data.col1;
            r1.Row2 = data.row2;
            r1.Column2 = data.col2;

            return r1;
        }
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategory("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class roi_collRoiRect1Data
    {

        /// <summary>
        /// Corner values of the rect1 data element: row1 and col1 become Row1 and Column1, and row2
        /// and col2 become Row2 and Column2.
        /// </summary>
        private double col1Field;

        private double col2Field;

        private double row1Field;

        private double row2Field;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double col1
        {
            get
            {
                return this.col1Field;
            }
            set
            {
                this.col1Field = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double col2
        {
            get
            {
                return this.col2Field;
            }
            set
            {
                this.col2Field = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double row1
        {
            get
            {
                return this.row1Field;
            }
            set
            {
                this.row1Field = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double row2
        {
            get
            {
                return this.row2Field;
            }
            set
            {
                this.row2Field = value;
            }
        }
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategory("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class roi_collRoiRect2 : roi_collRoiObj
    {

        /// <summary>
        /// The rect2 item's data child, read by MakeROIObj without a null check.
        /// </summary>
        private roi_collRoiRect2Data dataField;

        /// <remarks/>
        public roi_collRoiRect2Data data
        {
            get
            {
                return this.dataField;
            }
            set
            {
                this.dataField = value;
            }
        }

        //------------------------------------------------------------------
        // Make ROI object from collection data
        //------------------------------------------------------------------
        public override ROI MakeROIObj()
        {
            ROIRectangle2 r2 = new ROIRectangle2();

            // Same complement rule as the other shapes.
            if (complement == roiComplement.yes)
                r2.OperatorFlag = ROIOpMode.MODE_ROI_NEG;
            else
                r2.OperatorFlag = ROIOpMode.MODE_ROI_POS;
            r2.Row = data.row;
            r2.Column = data.col;
            // Same degree-to-radian flip as the ellipse: phi 45 gives Phi ≈ -0.7854, and
            // ROIRectangle2 hands +0.7854 to HALCON.
            r2.Phi = -data.phi * System.Math.PI / 180.0;
            r2.Length1 = data.len1;
            r2.Length2 = data.len2;

            return r2;
        }
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategory("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class roi_collRoiRect2Data
    {
        /// <summary>
        /// len1 and len2 become Length1 and Length2 and reach HALCON's rectangle calls unchanged;
        /// phi is in degrees.
        /// </summary>
        private double len1Field;

        private double len2Field;

        private double rowField;

        private double colField;

        private double phiField;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double len1
        {
            get
            {
                return this.len1Field;
            }
            set
            {
                this.len1Field = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double len2
        {
            get
            {
                return this.len2Field;
            }
            set
            {
                this.len2Field = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double row
        {
            get
            {
                return this.rowField;
            }
            set
            {
                this.rowField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double col
        {
            get
            {
                return this.colField;
            }
            set
            {
                this.colField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double phi
        {
            get
            {
                return this.phiField;
            }
            set
            {
                this.phiField = value;
            }
        }
    }
}
