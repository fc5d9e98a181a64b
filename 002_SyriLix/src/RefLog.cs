/*
 * Holds one sMontPaNr together with its lvSkapad, lvUppdaterad and lvRaderad flags and
 * lvRaderadObjectId. It is the item type of the list that LibOra.selectAllPMONTAGE_LV returns.
 * Those values are set only by the constructor; afterwards only Error can change.
 */
using System;

namespace SyriLix
{
    public class RefLog
    {
        private String _error;
        private String _sMontPaNr;
        private Boolean _lvSkapad;
        private Boolean _lvUppdaterad; 
        private Boolean _lvRaderad; 
        private String _lvRaderadObjectId; 

        /// <summary>
        /// Leaves every field at its default: null strings and false flags.
        /// </summary>
        public RefLog()
        {
        }

        public RefLog(String sMontPaNr, Boolean lvSkapad,
            Boolean lvUppdaterad, Boolean lvRaderad, String lvRaderadObjectId)
        {
            _sMontPaNr = sMontPaNr;
            _lvSkapad = lvSkapad;
            _lvUppdaterad = lvUppdaterad;
            _lvRaderad = lvRaderad;
            _lvRaderadObjectId = lvRaderadObjectId; 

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

        /// <summary>
        /// Unlike RefStatus.isError, an empty string counts as no error here, because the test is
        /// IsNullOrEmpty rather than a null check.
        /// </summary>
        public Boolean isError()
        {
            return !String.IsNullOrEmpty(_error);
        }

        public String getsMontPaNr()
        {
            return _sMontPaNr;
        }

        public Boolean getlvSkapad()
        {
            return _lvSkapad;
        }

        public Boolean getlvUppdaterad()
        {
            return _lvUppdaterad;
        }

        public Boolean getlvRaderad()
        {
            return _lvRaderad;
        }
        public String getlvRaderadObjectId()
        {
            return _lvRaderadObjectId;
        } 

       

    }
}
