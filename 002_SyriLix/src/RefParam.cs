/*
 * Holds the string fields of one feature, read back only through the get methods. No setters
 * exist, so values never change after construction. dataUpdateFeature unpacks a RefParam from
 * LibOra.selectPMONTAGE argument for argument into updateFeature.
 */
using System;

namespace SyriLix
{
    public class RefParam
    {

        /// <summary>
        /// Null when the instance came from the default constructor or the constructor without an
        /// object id.
        /// </summary>
        private String _sObjectId;
        private String _sEasting;
        private String _sNorthing;
        private String _sFeatureTypeName;
        private String _sReg;
        private String _sMontPaNr;
        private String _sStatus;
        private String _sAdress;
        private Boolean _bAutomatNr;
        private String _sKort;
        private String _sMynt;
        private String _sMulti;
        private String _sBoende;
        private String _sAngra;
        private String _sMyntslag;

        /// <summary>
        /// Leaves every string null and bAutomatNr false.
        /// </summary>
        public RefParam()
        {
        }

        /// <summary>
        /// Variant without an object id, so getsObjectId returns null for instances built this way.
        /// </summary>
        public RefParam(String sEasting, String sNorthing, String sFeatureTypeName, String sReg,String sMontPaNr, String sStatus, String sAdress,Boolean bAutomatNr,
            String sKort,String sMynt,String sMulti,String sBoende,String sAngra,String sMyntslag)
        {
            _sEasting = sEasting ;
            _sNorthing = sNorthing;
            _sFeatureTypeName = sFeatureTypeName;
            _sReg = sReg;
            _sMontPaNr = sMontPaNr;
            _sStatus = sStatus;
            _sAdress = sAdress;
            _bAutomatNr = bAutomatNr;
            _sKort = sKort;
            _sMynt = sMynt;
            _sMulti = sMulti;
            _sBoende = sBoende;
            _sAngra = sAngra;
            _sMyntslag = sMyntslag;

        }

        /// <summary>
        /// Same fields as the constructor above plus sObjectId, which update calls need to find the
        /// existing feature.
        /// </summary>
        public RefParam(String sObjectId, String sEasting, String sNorthing, String sFeatureTypeName, String sReg, String sMontPaNr, String sStatus, String sAdress, Boolean bAutomatNr,
            String sKort, String sMynt, String sMulti, String sBoende, String sAngra, String sMyntslag)
        {
            _sObjectId = sObjectId;
            _sEasting = sEasting;
            _sNorthing = sNorthing;
            _sFeatureTypeName = sFeatureTypeName;
            _sReg = sReg;
            _sMontPaNr = sMontPaNr;
            _sStatus = sStatus;
            _sAdress = sAdress;
            _bAutomatNr = bAutomatNr;
            _sKort = sKort;
            _sMynt = sMynt;
            _sMulti = sMulti;
            _sBoende = sBoende;
            _sAngra = sAngra;
            _sMyntslag = sMyntslag;

        }
        public String getsObjectId()
        {
            return _sObjectId;
        }
        public String getsEasting()
        {
            return _sEasting;
        }
        public String getsNorthing()
        {
            return _sNorthing;
        }
        public String getsFeatureTypeName()
        {
            return _sFeatureTypeName;
        }
        public String getsReg()
        {
            return _sReg;
        }
        public String getsMontPaNr()
        {
            return _sMontPaNr;
        }
        public String getsStatus()
        {
            return _sStatus;
        }
        public String getsAdress()
        {
            return _sAdress;
        }
        public Boolean getbAutomatNr()
        {
            return _bAutomatNr;
        }
        public String getsKort()
        {
            return _sKort;
        }
        public String getsMynt()
        {
            return _sMynt;
        }
        public String getsMulti()
        {
            return _sMulti;
        }
        public String getsBoende()
        {
            return _sBoende;
        }
        public String getsAngra()
        {
            return _sAngra;
        }
        public String getsMyntslag()
        {
            return _sMyntslag;
        }

    }
}
