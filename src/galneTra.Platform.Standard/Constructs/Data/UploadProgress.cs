/*
 * Value type that records how many units were uploaded out of a total.
 */
namespace galneTra.Platform.Standard.Constructs.Data
{
    public struct UploadProgress
    {
        public UploadProgress(int uploaded, long total)
        {
            Uploaded = uploaded;
            Total = total;
        }

        public long Total { get; set; }

        public long Uploaded { get; set; }

        /// <summary>
        /// Example: 50 of 200 gives 5000/200 = 25, and a Total of zero gives 0 instead of dividing.
        /// </summary>
        public int Percentage => IsEmpty ? 0 : (int)(Uploaded * 100 / Total);

        public bool IsFinished => Uploaded == Total;

        public bool IsEmpty => Total == 0;
    }
}
