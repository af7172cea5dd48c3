/*
 * Carries a session's id, name, type and owner as settable properties with no behavior.
 */
namespace GALSATOR.ET.UM.UM001.Data
{
    public class SessionData
    {
        public int session_Id { get; set; }
        public string session_Name { get; set; }
        public int session_type { get; set; }
        public int session_owner { get; set; }
        public SessionData() { }
    }
}
