/*
 * Round-trips the Settings class through XmlHelper files and through protobuf byte arrays.
 */
using System.IO;
using ProtoBuf;
using Xunit;

namespace CommonUtils.Tests
{
    /// <summary>
    /// Member numbers 1 and 2 fix each property's protobuf tag, which both serialize and
    /// deserialize rely on.
    /// </summary>
    [ProtoContract]
    public class Settings
    {
        [ProtoMember(1)] public string Name { get; set; }
        [ProtoMember(2)] public int Port { get; set; }
    }

    public class SerializationTests
    {
        [Fact]
        public void Xml_WritesAndReadsBack_AndMissingFileGivesNewObjectAndMessage()
        {
            string file = Path.Combine(TestDir.New(), "settings.xml");
            XmlHelper.WriteXmlFlie(file, new Settings { Name = "svc", Port = 8080 });

            string msg;
            Settings read = XmlHelper.ReadXmlFlie<Settings>(file, out msg);
            // A successful read leaves the message null.
            Assert.Null(msg);
            Assert.Equal("svc", read.Name);
            Assert.Equal(8080, read.Port);

            string missing = file + ".none";
            // A missing file gives a new default object, with Name null, and the message names the
            // path instead of an exception being thrown.
            Settings fresh = XmlHelper.ReadXmlFlie<Settings>(missing, out msg);
            Assert.Equal("找不到文件:" + missing, msg);
            Assert.Null(fresh.Name);
        }

        [Fact]
        public void Protobuf_RoundTrip()
        {
            byte[] bytes = new Settings { Name = "svc", Port = 8080 }.ProtobufSerialize();
            Settings read = bytes.ProtobufDeserialize<Settings>();
            Assert.Equal("svc", read.Name);
            Assert.Equal(8080, read.Port);
        }
    }
}
