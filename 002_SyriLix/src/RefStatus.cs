/*
 * Holds one error message; any non-null value, even an empty string, counts as an error, and
 * setting null clears it.
 */
using System;

namespace SyriLix
{
    public class RefStatus
    {
        private String _error;

        public RefStatus()
        {
            _error = null;
        }

        public String Error
        {
            set
            {
                _error = value;
            }
            get
            {
                return _error;
            }
        }

        public Boolean isError()
        {
            return _error != null;
        }

    }
}
