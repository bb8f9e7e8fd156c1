/*
 * Holds one history entry as four string properties that can each be set on their own, with no
 * validation or parsing.
 */
using System;

namespace FashionApp.History
{
   public class History_WithDep_DataSet
    {

        #region Object instance Variables for History_WithDep_DataSet

        public string TransType
        {
            get;
            set;
        }

        /// <summary>
        /// Amount is stored as text, so callers must parse it before doing arithmetic.
        /// </summary>
        public string Amount
        {
            get;
            set;
        }

        public string T_Date
        {
            get;
            set;
        }

        public string T_Time
        {
            get;
            set;
        }

        #endregion

    }
}
