
/*
 * Holds a minimum size, a maximum size and a timeout as plain mutable integers with no validation,
 * so any value, including a negative one or a minimum above the maximum, is stored exactly as
 * given.
 */
namespace AnyDataRecovery.Helper
{
    public class LimitInfo
    {
        private int mMinSize;
        private int mMaxSize;
        private int mTimeOut;

        public int MinSize
        {
            get
            {
                return mMinSize;
            }

            set
            {
                mMinSize = value;
            }
        }

        public int MaxSize
        {
            get
            {
                return mMaxSize;
            }

            set
            {
                mMaxSize = value;
            }
        }

        public int TimeOut
        {
            get
            {
                return mTimeOut;
            }

            set
            {
                mTimeOut = value;
            }
        }
    }
}
