/*
 * Holds a set of values (identifiers, numeric status, command and code fields, a cache flag) as
 * settable properties, with the message body kept as a SimpleJSON node rather than a typed object.
 */
using UnityEngine;
using SimpleJSON;

namespace ZaldaTra
{
    public class ZaldaTraResponseModel
    {
        /// <summary>
        /// Sets nothing, so the strings and RstMsg start null, the numbers at zero and isCache
        /// false until assigned.
        /// </summary>
        public ZaldaTraResponseModel()
        {
        }
        public string serviceId
        {
            get;
            set;
        }
        public string transactionId
        {
            get;
            set;
        }
        public int status
        {
            get;
            set;
        }
        public int command
        {
            get;
            set;
        }
        public JSONNode RstMsg
        {
            get;
            set;
        }
        public bool isCache
        {
            get;
            set;
        }
        public int code
        {
            get;
            set;
        }
    }
}
