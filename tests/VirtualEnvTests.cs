/*
 * Checks VirtualEnv's lookups by library ID, FieldLayout's test for placed objects,
 * FileImage.GetBitmap's name match, and that a field survives an XML round trip under its element
 * names.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using CS.Base.Doc;
using Xunit;

namespace ZALVETIA.Rescue.Map.Tests
{
    public class VirtualEnvTests
    {
        [Fact]
        public void LookUps_FindTheLibraryEntryByID()
        {
            EnvObjDesp a = new EnvObjDesp { DespFile = "a.png", ObjFile = "a.obj" };
            VirtualEnv ve = new VirtualEnv();
            // An empty entry ahead of a means the lookups must search past the first entry rather
            // than return it; this relies on each new EnvObjDesp getting its own MyID.
            ve.EnvObjLib.Add(new EnvObjDesp());
            ve.EnvObjLib.Add(a);
            Assert.Equal("a.png", ve.GetObjDespImage(a.MyID));
            Assert.Equal("a.obj", ve.GetObjFN(a.MyID));
            Assert.Same(a, ve.GetObjDesp(a.MyID));
            Guid other = Guid.NewGuid();
            // An ID absent from the library gives null from all three lookups, not an exception.
            Assert.Null(ve.GetObjDespImage(other));
            Assert.Null(ve.GetObjFN(other));
            Assert.Null(ve.GetObjDesp(other));
        }

        [Fact]
        public void IsObjOnTheField_MatchesTheLibraryIDOfPlacedObjects()
        {
            Guid x = Guid.NewGuid();
            FieldLayout layout = new FieldLayout();
            Assert.False(layout.IsObjOnTheField(x));
            layout.FieldObjects.Add(new FieldObject { MyID = x });
            Assert.True(layout.IsObjOnTheField(x));
            Assert.False(layout.IsObjOnTheField(Guid.NewGuid()));
        }

        [Fact]
        public void GetBitmap_ReturnsTheImageWithTheExactName()
        {
            string file = Path.GetTempFileName() + ".bmp";
            new Bitmap(2, 2).Save(file);
            FileImage image = new FileImage(file);
            List<FileImage> images = new List<FileImage> { image };
            Assert.Same(image.bmp, FileImage.GetBitmap(images, file));
            // Upper-casing the path must miss, so the match is case-sensitive; a null list also
            // gives null.
            Assert.Null(FileImage.GetBitmap(images, file.ToUpper()));
            Assert.Null(FileImage.GetBitmap(null, file));
        }

        [Fact]
        public void FieldFile_RoundTripsWithItsElementNames()
        {
            VirtualEnv ve = new VirtualEnv();
            EnvObjDesp a = new EnvObjDesp { DespFile = "a.png", AppearTime = 5 };
            ve.EnvObjLib.Add(a);
            ve.World1.FieldObjects.Add(new FieldObject { ObjType = FieldObjectType.Env_Entity, MyID = a.MyID, CX = 1.5f });
            string file = Path.GetTempFileName();
            ObjectXMLSerializer<VirtualEnv>.Save(ve, file);
            string xml = File.ReadAllText(file);
            // These element names are part of the file format, so renaming them would stop
            // existing Field.FD files from loading.
            Assert.Contains("<EObj>", xml);
            Assert.Contains("<FOBJ>", xml);

            VirtualEnv loaded = ObjectXMLSerializer<VirtualEnv>.Load(file);
            Assert.Equal(a.MyID, loaded.EnvObjLib[0].MyID);
            Assert.Equal(5, loaded.EnvObjLib[0].AppearTime);
            Assert.Equal(a.MyID, loaded.World1.FieldObjects[0].MyID);
            Assert.Equal(1.5f, loaded.World1.FieldObjects[0].CX);
            // World2 is expected to report FieldType.World2 after loading, though the test never
            // set it.
            Assert.Equal(FieldType.World2, loaded.World2.FieldType);
        }
    }
}
