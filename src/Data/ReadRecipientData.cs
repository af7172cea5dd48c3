/*
 * Plain record of string fields; ReadRecipientDataManager collects instances of it in a list.
 */
namespace GALSATOR.ET.UM.UM001.Data
{
    public class ReadRecipientData
    {
        public string nickName { get; set; }
        public string readYn { get; set; }
        public string userName { get; set; }
        public string time { get; set; }
    }
}
