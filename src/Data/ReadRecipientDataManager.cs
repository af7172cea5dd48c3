/*
 * Accumulates ReadRecipientData records in the order addReadData receives them, with no checks on
 * duplicates or nulls; getReadDataList returns that same list instance.
 */
using System.Collections.Generic;

namespace GALSATOR.ET.UM.UM001.Data
{
    public class ReadRecipientDataManager
    {
        /// <summary>
        /// Public field, so callers can also reassign or edit it directly.
        /// </summary>
        public List<ReadRecipientData> _readDataList;

        public ReadRecipientDataManager()
        {
            _readDataList = new List<ReadRecipientData>();
        }

        public void addReadData(ReadRecipientData data)
        {
            _readDataList.Add(data);
        }

        public List<ReadRecipientData> getReadDataList()
        {
            return _readDataList;
        }
    }
}
