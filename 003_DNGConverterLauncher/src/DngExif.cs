/*
 * Reads a DNG file into memory and pulls four EXIF values from it: exposure time, ISO speed,
 * F-number and original date-time. All the work happens in the constructor. It hands the bytes to
 * TiffParser, reads each tag in turn and stores the result in a field exposed by a read-only
 * property. Any exception is caught and only logged. A failed read leaves later fields at their
 * defaults, and exposureTime stays null if the failure comes before it is set.
 */
using com.bridenia.util;
using System;
using System.IO;
using System.Text;

namespace com.bridenia.DNGConverterLauncher
{
    class DngExif
    {
        /// <summary>
        /// EXIF tag IDs passed to the TiffParser lookups below.
        /// </summary>
        private const int EXIF_TAG_ISO_SPEED = 0x8827;
        private const int EXIF_TAG_EXPOSURE_TIME = 0x829a;
        private const int EXIF_TAG_FNUMBER = 0x829d;
        private const int EXIF_TAG_ORIGINAL_DATE_TIME = 0x09003;

        private int isoSpeed = 0;
        /// <summary>
        /// Numerator and denominator as read from the file; {0, 1} when the tag is missing.
        /// </summary>
        private int[] exposureTime;
        /// <summary>
        /// Compact form of the original date-time; null when the tag is missing or its type is not
        /// 2.
        /// </summary>
        private string createDateTime;
        private float fNumber = 0;
        /// <summary>
        /// Whole file contents; the date-time characters are copied straight out of this buffer by
        /// absolute offset, which is why the full file is loaded.
        /// </summary>
        private byte[] dataByteArray;

        // EXIF ISOSpeed
        public int IsoSpeed
        {
            get { return this.isoSpeed; }
        }
        // EXIF ExposureTime
        public int[] ExposureTime
        {
            get { return this.exposureTime; }
        }
        // EXIF FNumber
        public float FNumber
        {
            get { return this.fNumber; }
        }
        // EXIF CreateDateTime
        public string CreateDateTime
        {
            get { return this.createDateTime; }
        }

        // Constructor
        public DngExif(string fname)
        {
            try
            {
                if (FormDNGCLauncher.isLoggingEnable)
                {
                    FormDNGCLauncher.logger.Debug("Starting to read " + fname);
                }
                this.dataByteArray = File.ReadAllBytes(fname);
                if (FormDNGCLauncher.isLoggingEnable)
                {
                    FormDNGCLauncher.logger.Debug("Starting to parse.");
                }
                TiffParser tp = new TiffParser(this.dataByteArray, true);
                int nume = 1;
                int deno = 1;
                // Exposure Time processing
                if (FormDNGCLauncher.isLoggingEnable)
                {
                    FormDNGCLauncher.logger.Debug("Processing ExpTime.");
                }
                byte[] rational = tp.GetExifValueByteArray(EXIF_TAG_EXPOSURE_TIME);
                if (rational != null)
                {
                    // A RATIONAL is two 32-bit integers, each assembled from four bytes low byte
                    // first; for bytes 01 00 00 00 3C 00 00 00 this gives 1/60.
                    nume = rational[0] | (((int)rational[1] << 8) & 0xFF00) | (((int)rational[2] << 16) & 0xFF0000) | ((int)rational[3] << 24);
                    deno = rational[4] | (((int)rational[5] << 8) & 0xFF00) | (((int)rational[6] << 16) & 0xFF0000) | ((int)rational[7] << 24);
                    this.exposureTime = new int[2] {nume, deno};
                }
                else
                {
                    // A missing exposure time becomes 0/1, so callers can still divide without a
                    // zero denominator.
                    this.exposureTime = new int[2] {0, 1};
                    if (FormDNGCLauncher.isLoggingEnable)
                    {
                        FormDNGCLauncher.logger.Warn("ExpTime is not set.");
                    }
                }
                // ISO Speed processing
                if (FormDNGCLauncher.isLoggingEnable)
                {
                    FormDNGCLauncher.logger.Debug("Processing ISO Speed.");
                }
                // Read only when the tag type is 3 (SHORT); the first two raw bytes give the value
                // low byte first, e.g. 90 01 yields 144 + 256 = 400. Any other type leaves
                // isoSpeed at 0.
                if (tp.GetExifTagType(EXIF_TAG_ISO_SPEED) == 3)
                {
                    byte[] tagRawValue = tp.GetExifTagRawValueByteArray(EXIF_TAG_ISO_SPEED);
                    isoSpeed = tagRawValue[0] | (((int)tagRawValue[1] << 8) & 0xFF00);
                }
                // F Number processing
                if (FormDNGCLauncher.isLoggingEnable)
                {
                    FormDNGCLauncher.logger.Debug("Processing F Number.");
                }
                rational = tp.GetExifValueByteArray(EXIF_TAG_FNUMBER);
                if (rational != null)
                {
                    nume = rational[0] | (((int)rational[1] << 8) & 0xFF00) | (((int)rational[2] << 16) & 0xFF0000) | ((int)rational[3] << 24);
                    deno = rational[4] | (((int)rational[5] << 8) & 0xFF00) | (((int)rational[6] << 16) & 0xFF0000) | ((int)rational[7] << 24);
                    // Float division, so 28/10 gives 2.8; a zero denominator yields infinity or
                    // NaN rather than an exception.
                    this.fNumber = (float)nume / (float)deno;
                }
                else
                {
                    this.fNumber = 0;
                    if (FormDNGCLauncher.isLoggingEnable)
                    {
                        FormDNGCLauncher.logger.Warn("F Number is not set.");
                    }
                }
                if (FormDNGCLauncher.isLoggingEnable)
                {
                    FormDNGCLauncher.logger.Debug("Processing Original DateTime.");
                }
                // Type 2 is ASCII; its raw value is read as a 4-byte low-byte-first offset into
                // the file buffer, and the tag count gives how many bytes to copy from there.
                if (tp.GetExifTagType(EXIF_TAG_ORIGINAL_DATE_TIME) == 2)
                {
                    byte[] tagRawValue = tp.GetExifTagRawValueByteArray(EXIF_TAG_ORIGINAL_DATE_TIME);
                    int orgOffset = tagRawValue[0] | (((int)tagRawValue[1] << 8) & 0xFF00) | (((int)tagRawValue[2] << 16) & 0xFF0000) | ((int)tagRawValue[3] << 24);
                    int tagCnt = tp.GetExifTagCount(EXIF_TAG_ORIGINAL_DATE_TIME);
                    StringBuilder sb = new StringBuilder("");
                    for (int i = 0; i < tagCnt; i++)
                    {
                        // Each byte is cast straight to a char, so bytes map one to one onto
                        // U+0000 to U+00FF.
                        sb.Append((char)dataByteArray[orgOffset + i]);
                    }
                    // Colons are dropped, the space becomes a dash and NULs are stripped, e.g.
                    // "YYYY:MM:DD HH:MM:SS\0" becomes "YYYYMMDD-HHMMSS".
                    sb.Replace(":", "");
                    sb.Replace(" ", "-");
                    sb.Replace('\0'.ToString(), "");
                    this.createDateTime = sb.ToString();
                }
            }
            catch (Exception e)
            {
                // Errors are swallowed; with logging off nothing is reported and the caller gets
                // an object holding default or partly filled values.
                if (FormDNGCLauncher.isLoggingEnable)
                {
                    FormDNGCLauncher.logger.Error(e.Message);
                    FormDNGCLauncher.logger.Error(e.StackTrace);
                }
            }
        }

    }
}
