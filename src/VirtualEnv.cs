/*
 * Holds a serializable map model: a library of object descriptions (EnvObjLib), two field layouts
 * whose placed objects refer back to library entries by Guid, and a helper list for bitmaps loaded
 * by file name. A placed FieldObject links to its description by copying the entry's MyID, and
 * IsObjOnTheField and the VirtualEnv getters resolve that link with linear scans that return the
 * first match. XML attributes rename the list elements on serialization, and the VirtualEnv
 * constructor tags each layout with its world.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ZALVETIA.Rescue.Map
{
    [Serializable]
    public class EnvObjDesp
    {
        /// <summary>
        /// Each new entry gets a fresh Guid here; XmlSerializer then overwrites it with the stored
        /// value, so links from placed objects survive a save and load.
        /// </summary>
        public System.Guid MyID = Guid.NewGuid();
        public string DespFile;
        public string ObjFile;
        public string MtlFile;
        public int AppearTime = 1000;
        public int DisappearTime = 0;
        public float width, height;
        public bool bBackgroundObj = false;
        /// <summary>
        /// A null DespFile or ObjFile shows as empty text, because string concatenation treats null
        /// as empty.
        /// </summary>
        public override string ToString()
        {
            return "Desp:" + this.DespFile + " -- Obj:" + this.ObjFile;
        }
    }

    [Serializable]
    public class FieldObject
    {
        public FieldObjectType ObjType;
        public FourDirection Direction;
        public float CX;
        public float CY;
        public float rX;
        public float Rot;
        public float rZ;
        public float width;
        public float height;
        public bool bBackgroundObj = false;
        /// <summary>
        /// ObjID identifies this placed instance; MyID points back to the library entry in EnvObjLib
        /// and is what IsObjOnTheField matches.
        /// </summary>
        public Guid ObjID = Guid.NewGuid();
        /// <summary>
        /// Has no initializer and stays at its default until it is assigned from an
        /// EnvObjDesp.MyID.
        /// </summary>
        public Guid MyID;
        public float CV = 0.0f;
        public int level = 1;
    }

    [Serializable]
    public class FieldLayout
    {
        /// <summary>
        /// Linear scan by library entry ID (FieldObject.MyID); returns false for an empty layout.
        /// </summary>
        public bool IsObjOnTheField(Guid id)
        {
            foreach (var fo in FieldObjects)
            {
                if (id.Equals(fo.MyID)) return true;
            }
            return false;
        }
        /// <summary>
        /// Defaults to World1; the VirtualEnv constructor sets the real type for each of its two
        /// layouts.
        /// </summary>
        public FieldType FieldType = FieldType.World1;

        /// <summary>
        /// Serialized as a FieldObjects element holding one FOBJ element per placed object.
        /// </summary>
        [XmlArray("FieldObjects"), XmlArrayItem("FOBJ", typeof(FieldObject))]
        public List<FieldObject> FieldObjects = new List<FieldObject>();
        public bool bCompleted=false;
        public string Backgroud_PicFile;
        public string ObjBox_PicFile;
        public string Obstacle_PicFile;
        public string SpecialZone_PicFile;
        public string Swampland_PicFile;
        public string Trap_PicFile;
    }

    public class FileImage
    {
        public System.Drawing.Bitmap bmp;
        public string FileName;
        public FileImage(string PicName)
        {
            // Loads the image immediately, so construction throws if the file cannot be read as a
            // bitmap.
            this.bmp = new System.Drawing.Bitmap(PicName);
            this.FileName = PicName;
        }
        /// <summary>
        /// Matches FileName by exact, case-sensitive comparison and returns the first hit; a null
        /// list or no match gives null.
        /// </summary>
        public static System.Drawing.Bitmap GetBitmap(List<FileImage> fileIms, string IFile)
        {
            if (fileIms == null) return null;
            foreach (var f in fileIms)
            {
                if (f.FileName.Equals(IFile))
                    return f.bmp;
            }
            return null;
        }
    }

    [Serializable]
    public class VirtualEnv
    {
        // Field Object
        /// <summary>
        /// Field Objects default width and height setting
        /// </summary>
        [XmlArray("EnvObjLib"), XmlArrayItem("EObj", typeof(EnvObjDesp))]
        public List<EnvObjDesp> EnvObjLib = new List<EnvObjDesp>();
        /// <summary>
        /// Both layouts are created here so a new environment is usable at once; deserialized data
        /// replaces their contents.
        /// </summary>
        public FieldLayout World1 = new FieldLayout();
        public FieldLayout World2 = new FieldLayout();
        public int MovingObstacle = 2;
        public const string RootDir = "Rescue\\Map\\";

        // Field define
        public const float FieldWidth_R = 2.4f;
        public const float FieldHeight_R = 1.8f;
        public const float FieldWidth_V = 3.6f;
        public const float FieldHeight_V = 2.7f;
        // Special Place
        public const float BlockWidth = 0.3f;
        public const float TrapCenterWidth = 0.1f;
        public const float RoadWidth = 0.04f;
        public const float RedObjectWidth = 0.06f;
        public const float GreenObjectWidth = 0.05f;
        public const float BlackObjectWidth = 0.04f;
        public const float SuperObjectWidth = 0.05f;

        // file name
        public const string PFN_Background = "Background.bmp";
        public const string PFN_ObjectBox = "ObjectBox.bmp";
        public const string PFN_SpecialZone = "SpecialZone.bmp";
        public const string PFN_Trap = "Trap.bmp";
        public const string PFN_Swampland = "Swampland.bmp";
        public const string PFN_Obstacle = "Obstacle.bmp";
        public FieldEdtion Ver = FieldEdtion.Version16;
        /// <summary>
        /// Overrides the World1 default of World2's FieldType so the two layouts are told apart.
        /// </summary>
        public VirtualEnv()
        {
            this.World1.FieldType = FieldType.World1;
            this.World2.FieldType = FieldType.World2;
        }

        /// <summary>
        /// Returns null both when no entry matches and when the matching entry has no DespFile, so
        /// callers cannot tell these cases apart.
        /// </summary>
        public string GetObjDespImage(Guid oid)
        {
            foreach (var e in EnvObjLib)
            {
                if (oid.Equals(e.MyID))
                    return e.DespFile;
            }
            return null;
        }
        public string GetObjFN(Guid oid)
        {
            foreach (var e in EnvObjLib)
            {
                if (oid.Equals(e.MyID))
                    return e.ObjFile;
            }
            return null;
        }
        /// <summary>
        /// Returns the library entry itself, not a copy, so changes made through the result alter
        /// EnvObjLib.
        /// </summary>
        public EnvObjDesp GetObjDesp(Guid oid)
        {
            foreach (var e in EnvObjLib)
            {
                if (oid.Equals(e.MyID))
                    return e;
            }
            return null;
        }
    }

}
