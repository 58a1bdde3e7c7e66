/*
 * Common abstract base of the record types, joining NotifyClass notifications with IRecord.
 */
using System;

namespace Lorvatra.Management
{
    [Serializable]
    public abstract class Record : NotifyClass, IRecord 
    {
        protected Record()
        {

        }
    }
}
