/*
 * Holds eight byte arrays of 8 to 1024 KiB and hands one out by its size in KiB through GetBuffer.
 * All arrays are allocated in the constructor, and GetBuffer returns the same instance each time,
 * so callers asking for the same size share one array.
 */
namespace ixvatro.torvenex.winform.component
{
    public class BufferManager
    {
        public byte[] bytesOf8;
        public byte[] bytesOf16;
        public byte[] bytesOf32;
        public byte[] bytesOf64;
        public byte[] bytesOf128;
        public byte[] bytesOf256;
        public byte[] bytesOf512;
        public byte[] bytesOf1024;
        public BufferManager()
        {
            bytesOf8 = new byte[8 * 1024];
            bytesOf16 = new byte[16 * 1024];
            bytesOf32 = new byte[32 * 1024];
            bytesOf64 = new byte[64 * 1024];
            bytesOf128 = new byte[128 * 1024];
            bytesOf256 = new byte[256 * 1024];
            bytesOf512 = new byte[512 * 1024];
            bytesOf1024 = new byte[1024 * 1024];
        }

        /// <summary>
        /// bufferSize is in KiB: 8 yields the 8,192-byte array and 1024 the 1,048,576-byte one; any
        /// other value, such as 0 or 100, returns null.
        /// </summary>
        public byte[] GetBuffer(int bufferSize)
        {
            switch (bufferSize)
            {
                case 8:
                    return bytesOf8;
                case 16:
                    return bytesOf16;
                case 32:
                    return bytesOf32;
                case 64:
                    return bytesOf64;
                case 128:
                    return bytesOf128;
                case 256:
                    return bytesOf256;
                case 512:
                    return bytesOf512;
                case 1024:
                    return bytesOf1024;
                default:
                    return null;
            }
        }
    }
}
