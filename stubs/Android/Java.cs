// Stand-in for Mono.Android's Java.Util.UUID and Java.IO.ByteArrayOutputStream.
using System;
using System.IO;

namespace Java.Util
{
    public class UUID
    {
        private readonly Guid deger;

        private UUID(Guid deger)
        {
            this.deger = deger;
        }

        /// <summary>
        /// Bad input throws FormatException here, where Java's UUID.fromString throws
        /// IllegalArgumentException.
        /// </summary>
        public static UUID FromString(string name)
        {
            return new UUID(Guid.Parse(name));
        }
    }
}

namespace Java.IO
{
    public class ByteArrayOutputStream : IDisposable
    {
        private readonly MemoryStream akis = new MemoryStream();

        public void Write(int oneByte)
        {
            akis.WriteByte((byte)oneByte);
        }

        public byte[] ToByteArray()
        {
            return akis.ToArray();
        }

        public void Dispose()
        {
            akis.Dispose();
        }
    }
}
