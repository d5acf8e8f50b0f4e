/*
 * Pairs a dotted full name with a byte array and maps that name to a slash-separated relative path
 * ending in ".class" under a root directory. Read fills an instance from that path, ReadClassFile
 * creates and reads one in a single call, and Write saves the bytes back to the same computed
 * location.
 */
using ILOG.J2CsMapping.Collections;
using System.ComponentModel;
using System.IO;

namespace ILOG.CoreRuleEngine.Jit.Vm
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class SolbevanJITClassFile
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        private System.String fullName;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private byte[] bytes;

        /// <summary>
        /// Leaves both fields null. It is used only by ReadClassFile, which fills them through
        /// Read.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITClassFile()
        {
            this.fullName = null;
            this.bytes = null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public SolbevanJITClassFile(System.String fullName, byte[] bytes)
        {
            this.fullName = fullName;
            this.bytes = bytes;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public System.String GetFullName()
        {
            return this.fullName;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public byte[] GetBytes()
        {
            return this.bytes;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public System.String GetFileName()
        {
            return SolbevanJITClassFile.GetFileName(this.fullName);
        }
        /// <summary>
        /// Every '.' becomes '/', so "a.b.C" maps to "a/b/C.class".
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static System.String GetFileName(System.String fullName)
        {
            return (fullName.Replace('.', '/')) + ".class";
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public System.String GetRootFileName(System.String root)
        {
            return SolbevanJITClassFile.GetRootFileName(root, this.fullName);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static System.String GetRootFileName(System.String root, System.String fullName)
        {
            System.String fileName = SolbevanJITClassFile.GetFileName(fullName);
            // A root ending in either slash kind is joined as is, and any other root gets a '/'
            // added. So "out" and "out/" both produce "out/a/b/C.class".
            if (((root.EndsWith("/")) || (root.EndsWith("\\"))))
            {
                return root + fileName;
            }
            else
            {
                return root + "/" + fileName;
            }
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Read(System.String root, System.String fullName)
        {
            System.String fileName = SolbevanJITClassFile.GetRootFileName(root, fullName);
            FileInfo f = new FileInfo(fileName);
            // The file length is cast to int and used as the buffer size.
            long len = f.Length;
            int ilen = (int)len;
            byte[] bytes = new byte[ilen];
            FileStream stream = f.OpenRead();
            try
            {
                stream.Read(bytes, 0, ilen);
                // The fields are assigned only after the read call returns, so a failure to open
                // or read leaves the instance as it was.
                this.fullName = fullName;
                this.bytes = bytes;
            }
            finally
            {
                stream.Close();
            }
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static SolbevanJITClassFile ReadClassFile(System.String root, System.String fullName)
        {
            SolbevanJITClassFile classFile = new SolbevanJITClassFile();
            classFile.Read(root, fullName);
            return classFile;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Write(System.String root)
        {
            System.String fileName = this.GetRootFileName(root);
            // File.Create replaces any existing file. It throws when the directory on the computed
            // path does not exist.
            FileStream stream = File.Create(fileName);
            try
            {
                stream.Write(bytes, 0, bytes.Length);
            }
            finally
            {
                stream.Close();
            }
        }
    }
}
