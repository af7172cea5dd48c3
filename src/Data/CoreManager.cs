/*
 * Bridges the WinForms user interface to the native messaging core in kmxcommon.dll and to a set
 * of HTTP endpoints. The constructor initialises the core and registers managed callbacks. Every
 * server event then arrives as an integer code with a text payload in uMThread, which parses it
 * with a message class, updates the shared organization, my-list and chat-room managers, and calls
 * whichever registered form fields are set. Outgoing requests are thin wrappers that turn strings
 * into native pointers with UtilCore.GetString and call the matching Kmx function. Unread chat and
 * savebox counts live in _ccnt and _scnt and are republished to the main form through newCount.
 * Login completes as a chain: LoginResponse, init, organization list, group list, then
 * loginDataResult on the login form.
 */
using GALSATOR.ET.UM.UM001.Protocol;
using GALSATOR.ET.UM.UM001.Util;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace GALSATOR.ET.UM.UM001.Data
{
    public class CoreManager
    {
        /// <summary>
        /// Set by createChatRoomRequest and read when KmxEvent_CreateChatRoomResponse arrives, to
        /// choose which form receives the created or existing room. Only the value from the latest
        /// request is kept, so overlapping create requests share one value.
        /// </summary>
        private int callType;
        /// <summary>
        /// Logged-in user ID, set by login. It is used to drop the user's own entry from recipient
        /// lists, to look up the user's own presence, and as the fallback for blank user-name
        /// lookups.
        /// </summary>
        public string userName;
        public string userPassWord;
        private OrganizationDataManager _organizationManager;
        private MyListManager _myListManager;
        /// <summary>
        /// Its _chatRoomDataList is scanned by many handlers to decide whether a room is already
        /// known to the chat list, and rename handlers read room names back from it.
        /// </summary>
        public ChatRoomDataManager _chatRoomDataManager;
        private ReadRecipientDataManager _readRecipientManager;
        /// <summary>
        /// The Form fields are registration slots: each form stores itself here so event handlers
        /// can call it. The cast at each call site fixes which form class a slot must hold, and
        /// most handlers skip a slot that is null.
        /// </summary>
        public Form mTargetLogin;
        public Form mTargetMain;
        public Form mTargetSession;
        /// <summary>
        /// Sum of _ccnt and _scnt, recomputed by newCount just before it is shown on the main form.
        /// </summary>
        private int _total;
        /// <summary>
        /// Unread chat-message count. It is raised by messageNoti, lowered by read handling and by
        /// leaveChatRoomRequest, floored at 0 in most paths, and replaced wholesale by the server's
        /// figure in the UnReadMessageCountResponse case.
        /// </summary>
        private int _ccnt;
        /// <summary>
        /// Unread savebox count, the counterpart of _ccnt. It is lowered by checkMessageRequest
        /// with isSave, by checkMove for rooms whose ID starts with "ifm", and by direct-view auto
        /// reads in messageNoti.
        /// </summary>
        private int _scnt;
        /// <summary>
        /// Incoming voice message recorded at KmxEvent_Audio_Begin. messageNotiEndAudio copies its
        /// smi and chat room into the end event and then clears it, so only one incoming voice
        /// message is tracked at a time. A second Begin that arrives before End replaces the first.
        /// </summary>
        private MsgS2CBeginAudioMessage _beginAudio;
        /// <summary>
        /// Outgoing voice message recorded at KmxEvent_Audio_BeginResponse. messageAudioDone reads
        /// it to complete the sent message and then clears it.
        /// </summary>
        public MsgS2CBeginAudioResponse _sendBeginAudio;
        public Form mTargetOrganic;
        public Form mTargetMyList;
        public Form mTargetCubby;
        public Form mTargetComm;
        public Form mTargetOrganicSearch;
        public Form mTargetMyInfo;
        public Form mTargetUserInfo;
        public Form mTargetInviteUser;
        public Form mTargetTransmit;
        public Form mFrmMylistGroupAdd;
        public Form mTargetMyInfoUpdate;
        /// <summary>
        /// Profile window for users other than the logged-in user. UserProfile results go here when
        /// the profile's user differs from the main form's login ID.
        /// </summary>
        public FrmUserInfo objInfo;
        /// <summary>
        /// Profile window for the logged-in user. userProfileUpdateRequest stores the pending
        /// department, status message and auto-reply on it, and the UserProfileUpdate handler reads
        /// them back from it.
        /// </summary>
        public FrmMyInfo myObjInfo;
        /// <summary>
        /// Dialog that receives the result of a rename. It is cleared after every rename response,
        /// whether or not the rename succeeded.
        /// </summary>
        public FrmChatRoomNameUpdate mFrmChatRoomNameUpdate;
        /// <summary>
        /// Open chat windows keyed by chat room ID. A key being present is how every handler
        /// decides that a room's window is open, and every value is cast to FrmTalk.
        /// </summary>
        public Dictionary<string, Form> _ChatRoomTarget;
        public Dictionary<string, Form> _MessageViewTarget;

        public string server = "talk.example";
        public string server2 = "talk2.example";

        /// <summary>
        /// These values are compared with MessageInfo.chatMessage in messageNoti to route a message
        /// to the chat list and chat window, the savebox (cubby), or the message list view.
        /// </summary>
        public static int message_chat_general = 0;
        public static int message_chat_savebox = 1;
        public static int message_chat_msglist = 2;

        /// <summary>
        /// Used by GetLastInputTime to read the tick count of the last keyboard or mouse input. The
        /// call fails unless cbSize has been set first.
        /// </summary>
        [DllImport("User32.dll")]
        static extern bool GetLastInputInfo(ref LASTINPUTINFO plii);

        /// Return Type: HWND->HWND__*
        [DllImportAttribute("user32.dll", EntryPoint = "GetForegroundWindow", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern System.IntPtr GetForegroundWindow();

        /// <summary>
        /// Supplies the error code that becomes the exception message when GetLastInputInfo fails.
        /// </summary>
        [DllImport("Kernel32.dll")]
        static extern uint GetLastError();

        /// <summary>
        /// The callback delegates are StdCall while the setter functions are Cdecl. A delegate's
        /// convention must match how the native library calls the pointer, which is separate from
        /// how the setter itself is called.
        /// </summary>
        [UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.StdCall)]
        public delegate void KmxLoginNotification(KmxErrorCode result);

        [DllImport("kmxcommon.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void KmxSetNotifyLogin([MarshalAs(UnmanagedType.FunctionPtr)] KmxLoginNotification callbackPointer);

        [UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.StdCall)]
        public delegate void KmxLogoutNotification(KmxErrorCode result);

        [DllImport("kmxcommon.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void KmxSetNotifyLogout([MarshalAs(UnmanagedType.FunctionPtr)] KmxLogoutNotification callbackPointer);

        /// <summary>
        /// Members take implicit values from 0, starting with KmxErrorNone. loginCallback and login
        /// pass the code to the login form as an int, so reordering the members changes what the
        /// form receives.
        /// </summary>
        public enum KmxErrorCode
        {
            KmxErrorNone,
            KmxErrorNetwork,
            KmxErrorParameter,
            KmxErrorinitialize,
            KmxErrorAlreadyinitialize,
            KmxErrorServer,
            KmxErrorAudioPlay,
        }

        /// <summary>
        /// Only KmxMsgGeneral is ever sent by this class. messageNoti gives general-level messages
        /// special handling when their room window is open.
        /// </summary>
        public enum KmxMsgLevel
        {
            KmxMsgGeneral,
            KmxMsgWorkGeneral,
            KmxMsgWorkUrgency,
        }

        /// <summary>
        /// Called once from the constructor with an ANSI path pointer, before any callback is
        /// registered.
        /// </summary>
        [DllImport("kmxcommon.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern KmxErrorCode KmxCoreInitialize(IntPtr path);

        [DllImport("kmxcommon.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern KmxErrorCode KmxCoreRelease();

        [DllImport("kmxcommon.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern KmxErrorCode KmxLogInServer(IntPtr userID, IntPtr password, IntPtr userPin, int passwordType, int ServerType);

        [DllImport("kmxcommon.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern KmxErrorCode KmxLogout();

        /// <summary>
        /// Used by login. Its return value covers only the immediate call; the final outcome
        /// arrives through the login callback and the KmxEvent_LoginResponse event.
        /// </summary>
        [DllImport("kmxcommon.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern KmxErrorCode KmxLogInServerUM(IntPtr userID, IntPtr password, IntPtr userPin, IntPtr version, int passwordType, int serverType);

        /// <summary>
        /// Members take implicit values from 0, and uMThread casts the native event number straight
        /// to this enum. The member order must therefore match the numbers the library sends; the
        /// numbered trailing comments give the expected value of each member.
        /// </summary>
        public enum KmxEventStatus
        {
            KmxEvent_None,
            KmxEvent_VirtualUserResponse,           //	1	가상 계정 요청 응답
            KmxEvent_OrganizationListResponse,      //	2	조직도요청
            KmxEvent_GroupListResponse,             //	3	즐겨찾기 그룹 리스트
            KmxEvent_GroupAddResponse,              //	4	그룹 추가
            KmxEvent_GroupUpdateResponse,           //	5	그룹 수정
            KmxEvent_GroupDeleteResponse,           //	6	그룹 삭제
            KmxEvent_GroupUserListResponse,         //	7	그룹 사용자 리스트
            KmxEvent_GroupUserUpdateResponse,       //	8	그룹 사용자 수정
            KmxEvent_ChatRoomListResponse,          //	9	채팅방 리스트 요청 응답
            KmxEvent_TextMessageResponse,           //	10	텍스트 메시지 전송 후 응답
            KmxEvent_SafListResponse,               //	11	보관함 리스트 요청 응답
            KmxEvent_SaveListResponse,              //	12
            KmxEvent_SafAudioResponse,              //	13
            KmxEvent_InviteChatroomResponse,        //	14
            KmxEvent_NotifyInviteChatroom,          //	15
            KmxEvent_ForwardAudioMessageResponse,   //	16
            KmxEvent_CreateChatRoomResponse,        //	17	채팅방 생성 응답
            KmxEvent_LeaveChatroomResponse,         //	18
            KmxEvent_CallEcho,                      //	19	호출 에코
            KmxEvent_CheckMessageEcho,              //	20	메세지 읽음 처리 에코
            KmxEvent_UserProfileUpdate,             //	21	상태 메시지 에코
            KmxEvent_UserProfile,                   //	22	사용자 상세정보요청 응답
            KmxEvent_ChangeMessageStatusResponse,   //	23	보관함 메시지 상태변경 에코
            KmxEvent_MessageReadRecipientResponse,  //	24	메시지 읽음자 응답
            KmxEvent_MessageRecipientResponse,      //	25	보관함 메시지 받는사람 응답
            KmxEvent_UnReadMessageCountResponse,    //	26	읽지 않은 대화 그룹, 보낸보관함 메시지 개수
            KmxEvent_SessionListResponse,           //	27	자신 ID 동시 로그인 세션 리스트
            KmxEvent_SessionDisconnectResponse,     //	28	동시 접속 세션 disconnect
            KmxEvent_ExportChatRoomResponse,        //	29	대화내역 보내기
            KmxEvent_ParticipantListResponse,       //	30
            KmxEvent_PresenceUpdate,                //	31	나의 PresenceStatus Response
            KmxEvent_AllPresenceUpdate,             //	32	조직도 사용자들의 Status
            KmxEvent_Audio_BeginResponse,           //	33	음성메시지 보내기
            KmxEvent_Audio_Begin,                   //	34	들어오는 음성메시지 BEGIN 이벤트
            KmxEvent_Audio_End,                     //	35	들어오는 음성메시지 END 이벤트
            KmxEvent_Audio_Done,                    //	36	들어오는 음성메시지 DONE 이벤트
            KmxEvent_Audio_Terminate,               //	37	음성메시지 중단
            KmxEvent_NotifyAudioSaf,                //	38	음성메시지 보관함 알림
            KmxEvent_NotifyGroupUserUpdate,         //	39	그룹 사용자 수정 알림
            KmxEvent_NotifyGroupAdd,                //	40	즐겨찾기 그룹 추가 알림
            KmxEvent_NotifyGroupUpdate,             //	41	그룹 수정 알림
            KmxEvent_NotifyGroupDelete,             //	42	그룹 삭제 알림
            KmxEvent_NotifyTextMessage,             //	43	실시간 메시지 알림
            KmxEvent_NotifyCallMessage,             //	44	호출 알림
            KmxEvent_NotifyCheckMessage,            //	45	메시지 읽음 처리 알림
            KmxEvent_NotifyLeaveChatroom,           //	46	퇴장 알림
            KmxEvent_NotifyChangeMessageStatus,     //	47	보관함 메시지 상태변경 알림
            KmxEvent_NotifyPresenceUpdate,          //	48	Presence Notification
            KmxEvent_LoginResponse,                 //	49	로그인 응답
            KmxEvent_NotifyBatchPresenceUpdate,     //	50	BatchPresence Notification
            KmxEvent_ServerNotification,            //	51	서버 기능 점검 알림
            KmxEvent_CheckMessageResponse,          //	52	읽음 처리 응답
            KmxEvent_NotifyCheckMessageResponse,//	53	읽음 처리 알림
            KmxEvent_ChatroomNameUpdateResponse,        //	54	채팅방 명 변경
            KmxEvent_NotifyChatroomNameUpdateResponse,  //	55	채팅방 명 변경 알림
        }

        /// <summary>
        /// A single callback for all server events. nEvent selects the KmxEventStatus case, and
        /// data points to the text payload that commonCallbackUM converts to a string.
        /// </summary>
        [UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.StdCall)]
        public delegate void KmxCommonNotificationUM(int nEvent, KmxErrorCode result, IntPtr data, int size);

        [DllImport("kmxcommon.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void KmxSetNotifyCommonUM([MarshalAs(UnmanagedType.FunctionPtr)] KmxCommonNotificationUM callbackPointer);

        [UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.StdCall)]
        public delegate void KmxPercentDoneNotificationUM(int progress, int total, char isDownload, IntPtr pChatroomID, IntPtr pMessageID);

        [DllImport("kmxcommon.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void KmxSetNotifyPercenDoneUM([MarshalAs(UnmanagedType.FunctionPtr)] KmxPercentDoneNotificationUM callbackPointer);

        /// <summary>
        /// Returns the uploaded file's URL together with the chat room and message IDs that were
        /// passed to KmxAttachFileUpload. Those IDs are how uploadCompleteCallbackUM finds the
        /// right window.
        /// </summary>
        [UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.StdCall)]
        public delegate void KmxUploadCompleteNotificationUM(IntPtr resultUrl, IntPtr pChatroomID, IntPtr pMessageID);

        [DllImport("kmxcommon.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void KmxSetNotifyUploadCompleteUM([MarshalAs(UnmanagedType.FunctionPtr)] KmxUploadCompleteNotificationUM callbackPointer);

        /// <summary>
        /// isSucceeded arrives as a character, and downloadCompleteCallbackUM treats only '1' as
        /// success.
        /// </summary>
        [UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.StdCall)]
        public delegate void KmxDownloadCompleteNotificationUM(char isSucceeded, IntPtr pChatroomID, IntPtr pMessageID);

        [DllImport("kmxcommon.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void KmxSetNotifyDownloadCompleteUM([MarshalAs(UnmanagedType.FunctionPtr)] KmxDownloadCompleteNotificationUM callbackPointer);

        [DllImport("kmxcommon.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern KmxErrorCode KmxSendOrganizationList(IntPtr updateDate);

        [DllImport("kmxcommon.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern KmxErrorCode KmxSendGroupList(IntPtr updateDate);

        [DllImport("kmxcommon.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern KmxErrorCode KmxSendGroupAdd(IntPtr groupName);

        [DllImport("kmxcommon.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern KmxErrorCode KmxSendGroupUpdate(IntPtr groupID, IntPtr groupName);

        [DllImport("kmxcommon.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern KmxErrorCode KmxSendGroupDelete(IntPtr groupID);

        [DllImport("kmxcommon.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern KmxErrorCode KmxSendGroupUserUpdate(IntPtr groupID, IntPtr addList, IntPtr deleteList, IntPtr addGroupID, int groupType);

        [DllImport("kmxcommon.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern KmxErrorCode KmxSendGroupUserList(IntPtr groupID, IntPtr updateDate);

        [DllImport("kmxcommon.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern KmxErrorCode KmxSendChatRoomList(int limitRecipients);

        [DllImport("kmxcommon.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern KmxErrorCode KmxSendSafList(IntPtr chatRoomID, IntPtr lastMessageID, IntPtr searchString, int searchType, int numberOfMessage, int previousNext);

        /// <summary>
        /// saveListRequest always passes 20 as numberOfMessage and 0 as save.
        /// </summary>
        [DllImport("kmxcommon.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern KmxErrorCode KmxSendSaveList(IntPtr lastMessageID, int numberOfMessage, IntPtr startDate, IntPtr endDate, IntPtr searchString, int searchType, int save, int read, int importantYn, int messageLevel);

        [DllImport("kmxcommon.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern KmxErrorCode KmxSendAudioSAFQuery(IntPtr smi);

        [DllImport("kmxcommon.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern KmxErrorCode KmxSendInviteChatRoom(IntPtr chatRoomID, IntPtr inviteList, int chatRoomType);

        [DllImport("kmxcommon.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern KmxErrorCode KmxSendLeaveChatRoom(IntPtr chatRoomID, int chatRoomType);

        [DllImport("kmxcommon.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern KmxErrorCode KmxSendForwardAudioMessage(IntPtr forwardServerMessageID, IntPtr chatRoomID, IntPtr recipientList, int chatRoomType);

        [DllImport("kmxcommon.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern KmxErrorCode KmxSendUserProfileUpdate(IntPtr stateMsg, IntPtr departmentCode, int autoReply);

        [DllImport("kmxcommon.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern KmxErrorCode KmxSendUserProfile(IntPtr userID);

        [DllImport("kmxcommon.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern KmxErrorCode KmxSendChangeMessageStatus(IntPtr serverMessageID, IntPtr messageStatus, IntPtr chatroomId);

        [DllImport("kmxcommon.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern KmxErrorCode KmxSendMessageReadRecipient(IntPtr serverMessageID, IntPtr chatRoomID);

        [DllImport("kmxcommon.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern KmxErrorCode KmxSendMessageRecipient(IntPtr serverMessageID);

        [DllImport("kmxcommon.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern KmxErrorCode KmxSendPresenceUpdate(int presenceStatus);

        [DllImport("kmxcommon.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern KmxErrorCode KmxSendAllPresence();

        [DllImport("kmxcommon.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern KmxErrorCode KmxSendExportChatRoom(IntPtr chatRoomID);

        [DllImport("kmxcommon.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern KmxErrorCode KmxSendParticipantList(IntPtr chatRoomID);

        /// <summary>
        /// Returned by KmxGetConnectionState as an int-backed enum, so the member order has to
        /// match the values the library uses.
        /// </summary>
        public enum KmxServiceState//Kmx 통신 서비스의 상태
        {
            KmxOffline,
            KmxConnection,
            KmxSendConnect,
            KmxOnline,
            KmxSuspended,
            KmxReconnecting,
            KmxDisconnecting,
            KmxInitConnecting,
        }

        [DllImport("kmxcommon.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern KmxServiceState KmxGetConnectionState();

        [DllImport("kmxcommon.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int KmxGetMaxAudioMsgLen();

        [DllImport("kmxcommon.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern KmxErrorCode KmxAttachFileUpload(IntPtr pFileName, IntPtr pPath, IntPtr pChatroomID, IntPtr pMessageID);
        
        [DllImport("kmxcommon.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern KmxErrorCode KmxCancelUpload();

        [DllImport("kmxcommon.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern KmxErrorCode KmxAttachFileDownLoad(IntPtr pDownloadURL, IntPtr pFullFilePathName, IntPtr pChatroomID, IntPtr pMessageID);

        [DllImport("kmxcommon.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern KmxErrorCode KmxCancelDownload();

        /// <summary>
        /// textMessageUMRequest and attachFileSendMessageUMRequest always pass "1" as the
        /// mobile-send flag and KmxMsgGeneral as the message level.
        /// </summary>
        [DllImport("kmxcommon.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern KmxErrorCode KmxSendTextMessageUM(IntPtr pRecipients, IntPtr pMsg, IntPtr pChatRoomID, IntPtr pMessageID, IntPtr pMobileSendYn, int nChatRoomType, int nMessageType, int nMessageLevel);

        [DllImport("kmxcommon.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern KmxErrorCode KmxAttachFileSendMessageUM(IntPtr pRecipients, IntPtr pServerUrl, IntPtr pFileName, int fileSize, IntPtr pChatRoomID, IntPtr pMessageID, IntPtr pMobileSendYn, int nChatRoomType, int nMessageType, int nMessageLevel);

        [DllImport("kmxcommon.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern KmxErrorCode KmxSendCallMessage(IntPtr recipients, IntPtr chatRoomID, IntPtr messageID, int chatRoomType);

        [DllImport("kmxcommon.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern KmxErrorCode KmxSendCheckMessage(IntPtr chatRoomID, IntPtr checkedMessageId, IntPtr messageID);        

        /// <summary>
        /// Returns a bool rather than a KmxErrorCode. startAudioRecordRequest always passes false
        /// for delay.
        /// </summary>
        [DllImport("kmxcommon.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool KmxStartAudioRecord(IntPtr recipients, IntPtr messageID, IntPtr chatRoomID, int chatRoomType, bool delay);

        [DllImport("kmxcommon.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool KmxStopRecording();
        
        [DllImport("kmxcommon.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern KmxErrorCode KmxAudioPlay(IntPtr messageID);

        [DllImport("kmxcommon.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern KmxErrorCode KmxSendCheckMessageChatRoom(IntPtr chatRoomID, IntPtr messageID);

        [DllImport("kmxcommon.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern KmxErrorCode KmxSendCreateChatRoom(IntPtr recipientList, int chatRoomType);

        [DllImport("kmxcommon.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern KmxErrorCode KmxSendUnReadMessageCount();

        [DllImport("kmxcommon.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern KmxErrorCode KmxSendSessionList();

        [DllImport("kmxcommon.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern KmxErrorCode KmxSendSessionDisconnect(int onlineSessionID);

        [DllImport("kmxcommon.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern KmxErrorCode KmxSendChatRoomNameUpdate(IntPtr chatRoomID, IntPtr chatRoomName);

        #region Login
        /// <summary>
        /// Forwards the native login result to the login form as its int code. mTargetLogin must
        /// already hold a Login form before login is called, because it is cast here without a null
        /// check.
        /// </summary>
        public void loginCallback(KmxErrorCode result)
        {
            ((Login)mTargetLogin).loginResult((int)result);
        }
        #endregion

        #region Logout
        /// <summary>
        /// Copies mTargetMain to a local before the null test, so the test and the call use the
        /// same reference even if the field changes in between.
        /// </summary>
        private void logoutCallback(KmxErrorCode result)
        {
            Form main = mTargetMain;
            if (main != null)
            {
                ((FrmMain)main).logout();
            }
        }
        #endregion

        public CoreManager()
        {
            try
            {
                // The core must be initialised before the callback registrations that follow.
                string corePath = "C://";
                IntPtr corePathPtr = Marshal.StringToHGlobalAnsi(corePath);
                KmxCoreInitialize(corePathPtr);

                // Each delegate is pinned in reach by a GCHandle so the garbage collector does not
                // reclaim it while the native library still holds its function pointer. Without
                // this, a later callback could land on a collected delegate.
                KmxLoginNotification loginNotification = new KmxLoginNotification(loginCallback);
                GCHandle loginHandle = GCHandle.Alloc(loginNotification);
                KmxSetNotifyLogin(loginNotification);

                KmxLogoutNotification logoutNotification = new KmxLogoutNotification(logoutCallback);
                GCHandle logoutHandle = GCHandle.Alloc(logoutNotification);
                KmxSetNotifyLogout(logoutNotification);

                KmxCommonNotificationUM commonNotification = new KmxCommonNotificationUM(commonCallbackUM);
                GCHandle commonHandle = GCHandle.Alloc(commonNotification);
                KmxSetNotifyCommonUM(commonNotification);

                KmxPercentDoneNotificationUM percentDoneNotification = new KmxPercentDoneNotificationUM(percentDoneCallbackUM);
                GCHandle percentDoneHandle = GCHandle.Alloc(percentDoneNotification);
                KmxSetNotifyPercenDoneUM(percentDoneNotification);

                KmxUploadCompleteNotificationUM uploadCompleteNotification = new KmxUploadCompleteNotificationUM(uploadCompleteCallbackUM);
                GCHandle uploadCompleteHandle = GCHandle.Alloc(uploadCompleteNotification);
                KmxSetNotifyUploadCompleteUM(uploadCompleteNotification);

                KmxDownloadCompleteNotificationUM downloadCompleteNotification = new KmxDownloadCompleteNotificationUM(downloadCompleteCallbackUM);
                GCHandle downloadCompleteHandle = GCHandle.Alloc(downloadCompleteNotification);
                KmxSetNotifyDownloadCompleteUM(downloadCompleteNotification);

                // Every case in uMThread relies on these managers and window maps being non-null.
                _organizationManager = new OrganizationDataManager();
                _myListManager = new MyListManager();
                _chatRoomDataManager = new ChatRoomDataManager();
                _readRecipientManager = new ReadRecipientDataManager();
                _ChatRoomTarget = new Dictionary<string, Form>();
                _MessageViewTarget = new Dictionary<string, Form>();

                // The idle check runs once a second. setLimitTime runs before the handler is
                // attached, so the first tick already uses the configured AWAYTIME limit.
                timer.Interval = 1000;
                setLimitTime();
                timer.Tick += new EventHandler(checkPcIdle);
                timer.Start();
            }
            catch (Exception ex)
            {
                // Logs the failure and rethrows it, so a failed core setup also fails construction
                // of the object.
                LogWriter.LogWrite("Error CoreManager= " + ex);
                throw;
            }
        }

        #region Common Callback
        /// <summary>
        /// Converts the payload pointer to a string immediately, then processes the event
        /// synchronously in uMThread inside this same callback; no thread is started here.
        /// </summary>
        private void commonCallbackUM(int kmxEvent, KmxErrorCode result, IntPtr data, int size)
        {
            string dataStr = UtilCore.GetIntPtrtoString(data);
            uMThread(kmxEvent, result, dataStr, size);
        }

        /// <summary>
        /// Dispatches one server event. Each case parses dataStr with the matching message class,
        /// which updates the shared managers, and then notifies whichever forms are registered. Any
        /// exception from parsing or from a form call is caught at the end and written to the debug
        /// log, so one bad event does not stop later ones. Events with no case, and the cases that
        /// only break, are just logged.
        /// </summary>
        private void uMThread(int kmxEvent, KmxErrorCode result, string dataStr, int size)
        {
            try
            {
                System.Diagnostics.Debug.WriteLine("commonCallbackUM uMThread = " + (KmxEventStatus)kmxEvent);
                LogWriter.DebugLogWrite("commonCallbackUM start uMThread = " + (KmxEventStatus)kmxEvent);
                switch ((KmxEventStatus)kmxEvent)
                {
                    case KmxEventStatus.KmxEvent_LoginResponse:
                        MsgS2CLogin loginMsg = new MsgS2CLogin(dataStr);
                        loginMsg.process();
                        // rst 0 is treated as success. Local chat room data is cleared, the user
                        // ID is saved as OWNER in the executable's settings, and init starts the
                        // organization download that continues the login chain.
                        if (loginMsg.rst == 0)
                        {
                            DataBaseManager.getInstance().clearChatRoomDB();
                            DataBaseManager.getInstance().clearChatRoomDB();
                            UtilConfig.SetSetting(Application.ExecutablePath, "OWNER", loginMsg.username);
                            init();
                        }
                        break;

                    // The list is parsed into _organizationManager, and the organization form then
                    // redraws from it if it is open.
                    case KmxEventStatus.KmxEvent_OrganizationListResponse:
                        MsgS2COrganizationList orgList = new MsgS2COrganizationList(dataStr, _organizationManager);
                        orgList.process();
                        if (mTargetOrganic != null)
                        {
                            ((FrmOrganic)mTargetOrganic).initOrgData();
                        }
                        break;

                    case KmxEventStatus.KmxEvent_GroupListResponse:
                        MsgS2CGroupList groupList = new MsgS2CGroupList(dataStr, _myListManager);
                        groupList.process();
                        // login sets isLogin, so a group list that arrives during the login
                        // sequence completes it by calling loginDataResult. This is the last step
                        // of the chain started by LoginResponse.
                        if (isLogin)
                        {
                            ((Login)mTargetLogin).loginDataResult();
                        }
                        break;

                    case KmxEventStatus.KmxEvent_GroupAddResponse:
                        MsgS2CGroupAdd groupAdd = new MsgS2CGroupAdd(dataStr, _myListManager);
                        groupAdd.process();
                        // The add dialog receives both the new group ID and the result code so it
                        // can tell success from failure.
                        if (mFrmMylistGroupAdd != null)
                        {
                            ((FrmMylistGroupAdd)mFrmMylistGroupAdd).groupResult(groupAdd.getGroupId(), groupAdd.rst);
                        }
                        break;

                    case KmxEventStatus.KmxEvent_GroupUpdateResponse:
                        MsgS2CGroupUpdate groupUpdate = new MsgS2CGroupUpdate(dataStr, _myListManager);
                        groupUpdate.process();
                        if (mFrmMylistGroupAdd != null)
                        {
                            ((FrmMylistGroupAdd)mFrmMylistGroupAdd).groupNameUpdateResult(groupUpdate.rst);
                        }
                        break;

                    case KmxEventStatus.KmxEvent_GroupDeleteResponse:
                        MsgS2CGroupDelete groupDelete = new MsgS2CGroupDelete(dataStr, _myListManager);
                        groupDelete.process();
                        if (mTargetMyList != null)
                        {
                            ((FrmMylist)mTargetMyList).deleteGroup(groupDelete.gid, groupDelete.rst);
                        }
                        break;

                    case KmxEventStatus.KmxEvent_GroupUserListResponse:
                        MsgS2CGroupUserList groupUserList = new MsgS2CGroupUserList(dataStr, _myListManager);
                        groupUserList.process();
                        break;

                    case KmxEventStatus.KmxEvent_GroupUserUpdateResponse:
                        MsgS2CGroupUserUpdate groupUserUpdate = new MsgS2CGroupUserUpdate(dataStr, _myListManager);
                        groupUserUpdate.process();
                        if (mTargetMyList != null)
                        {
                            ((FrmMylist)mTargetMyList).addMyList();
                        }
                        break;

                    case KmxEventStatus.KmxEvent_ChatRoomListResponse:
                        // Remembers which open chat window has keyboard focus in its input box
                        // before the list is rebuilt, and gives focus back to it afterwards. The
                        // room is looked up again because its window may have closed in between.
                        string focusedRoomId = null;
                        foreach (KeyValuePair<string, Form> pair in _ChatRoomTarget)
                        {
                            if (((FrmTalk)pair.Value).txInput.Focused)
                            {
                                focusedRoomId = ((FrmTalk)pair.Value)._RoomID;
                            }
                        }
                        MsgS2CChatRoomList chatRoomList = new MsgS2CChatRoomList(dataStr, userName, _organizationManager, _chatRoomDataManager);
                        chatRoomList.process();
                        if (mTargetComm != null)
                        {
                            ((FrmComm)mTargetComm).resultChatRoomList(_chatRoomDataManager.getChatRoomDataList());
                        }
                        if (focusedRoomId != null)
                        {
                            if (_ChatRoomTarget.ContainsKey(focusedRoomId))
                            {
                                ((FrmTalk)_ChatRoomTarget[focusedRoomId]).setFocusTxinput();
                            }
                        }
                        break;

                    case KmxEventStatus.KmxEvent_ParticipantListResponse:
                        break;

                    case KmxEventStatus.KmxEvent_TextMessageResponse:
                        MsgS2CTextMessage textMessage = new MsgS2CTextMessage(dataStr);
                        textMessage.process();
                        // A null message means the send response carried no message body. In that
                        // case the open room, found through the bare ci field, is told with empty
                        // IDs and time 0. Otherwise the room of the returned message receives its
                        // message ID, smi and time.
                        if (textMessage.message == null)
                        {
                            if (textMessage.ci != null && _ChatRoomTarget.ContainsKey(textMessage.ci))
                            {
                                ((FrmTalk)_ChatRoomTarget[textMessage.ci]).resultSendTextMessage("", "", 0);
                            }
                        }
                        else
                        {
                            if (_ChatRoomTarget.ContainsKey(textMessage.message.chatRoomID))
                            {
                                ((FrmTalk)_ChatRoomTarget[textMessage.message.chatRoomID]).resultSendTextMessage(textMessage.message.messageID, textMessage.message.smi, textMessage.message.time);
                            }
                        }
                        break;

                    case KmxEventStatus.KmxEvent_SafListResponse:
                        MsgS2CSafList safInfo = new MsgS2CSafList(dataStr);
                        safInfo.process();
                        // The open room is given the count of messages returned for its saf list;
                        // the reply is ignored if that window has closed.
                        if (_ChatRoomTarget.ContainsKey(safInfo.ci))
                        {
                            ((FrmTalk)_ChatRoomTarget[safInfo.ci]).safResponse(safInfo.cnt);
                        }
                        break;

                    case KmxEventStatus.KmxEvent_SaveListResponse:
                        break;

                    case KmxEventStatus.KmxEvent_CreateChatRoomResponse:
                        MsgS2CCreateChatRoom createChatRoom = new MsgS2CCreateChatRoom(dataStr);
                        createChatRoom.process();
                        // The server answered with a room that already has an open window. TopMost
                        // is switched on and then off to raise that window without leaving it
                        // pinned above others.
                        if (_ChatRoomTarget.ContainsKey(createChatRoom.ci))
                        {
                            _ChatRoomTarget[createChatRoom.ci].TopMost = true;
                            _ChatRoomTarget[createChatRoom.ci].TopMost = false;
                            // For an existing room, callType 7 closes the user info form, while 8
                            // and 9 hand the open FrmTalk to the invite or transmit form. Any
                            // other call type only raises the window.
                            if (callType == 7)
                            {
                                if (mTargetUserInfo != null)
                                {
                                    ((FrmUserInfo)mTargetUserInfo).Close();
                                }
                            }
                            else if (callType == 8)
                            {
                                if (mTargetInviteUser != null)
                                {
                                    ((FrmInviteUser)mTargetInviteUser).resultExistingChatRoom((FrmTalk)_ChatRoomTarget[createChatRoom.ci]);
                                }
                            }
                            else if (callType == 9)
                            {
                                if (mTargetTransmit != null)
                                {
                                    ((FrmTransmit)mTargetTransmit).resultExistingChatRoom((FrmTalk)_ChatRoomTarget[createChatRoom.ci]);
                                }
                            }
                        }
                        else
                        {
                            // For a new room, callType selects the form that asked: 1
                            // organization, 2 my list, 3 cubby, 5 organization search, 6 my info,
                            // 7 user info, 8 invite, 9 transmit. Any other value, including 0 and
                            // 4, opens a chat window directly. For example,
                            // createChatRoomRequest(list, type, 2) ends in
                            // FrmMylist.resultCreateChatRoom.
                            if (callType == 1)
                            {
                                if (mTargetOrganic != null)
                                {
                                    ((FrmOrganic)mTargetOrganic).resultCreateChatRoom(createChatRoom.ci);
                                }
                            }
                            else if (callType == 2)
                            {
                                if (mTargetMyList != null)
                                {
                                    ((FrmMylist)mTargetMyList).resultCreateChatRoom(createChatRoom.ci);
                                }
                            }
                            else if (callType == 3)
                            {
                                if (mTargetCubby != null)
                                {
                                    ((FrmCubby)mTargetCubby).resultCreateChatRoom(createChatRoom.ci);
                                }
                            }
                            else if (callType == 5)
                            {
                                if (mTargetOrganicSearch != null)
                                {
                                    ((FrmOrganicSearch)mTargetOrganicSearch).resultCreateChatRoom(createChatRoom.ci);
                                }
                            }
                            else if (callType == 6)
                            {
                                if (mTargetMyInfo != null)
                                {
                                    ((FrmMyInfo)mTargetMyInfo).resultCreateChatRoom(createChatRoom.ci);
                                }
                            }
                            else if (callType == 7)
                            {
                                if (mTargetUserInfo != null)
                                {
                                    ((FrmUserInfo)mTargetUserInfo).resultCreateChatRoom(createChatRoom.ci);
                                }
                            }
                            else if (callType == 8)
                            {
                                if (mTargetInviteUser != null)
                                {
                                    ((FrmInviteUser)mTargetInviteUser).resultCreateChatRoom(createChatRoom.ci);
                                }
                            }
                            else if (callType == 9)
                            {
                                if (mTargetTransmit != null)
                                {
                                    ((FrmTransmit)mTargetTransmit).resultCreateChatRoom(createChatRoom.ci);
                                }
                            }
                            else
                            {
                                // crt from the response becomes the new window's chat room type.
                                resultCreateChatRoom(createChatRoom.ci, createChatRoom.crt);
                            }
                        }
                        break;

                    case KmxEventStatus.KmxEvent_InviteChatroomResponse:
                        MsgS2CNotifyInvite inviteResponse = new MsgS2CNotifyInvite(dataStr);
                        inviteResponse.process();
                        // Invited users listed in apl are resolved to organization records and
                        // added to the open window one at a time. The chat list form is told in
                        // every case, with the message's pl value.
                        if (_ChatRoomTarget.ContainsKey(inviteResponse.ci))
                        {
                            List<OrganizationData> invitedList = getOrgUserListData(inviteResponse.apl);
                            foreach (OrganizationData invitedData in invitedList)
                            {
                                MyListuserType invitedUser = new MyListuserType();
                                invitedUser._myName = invitedData.nickName;
                                invitedUser._status = invitedData.getPresence();
                                invitedUser._myID = invitedData.userName;
                                invitedUser.OrgData = invitedData;
                                ((FrmTalk)_ChatRoomTarget[inviteResponse.ci]).addUser(invitedUser);
                            }
                        }
                        ((FrmComm)mTargetComm).inviteUser(inviteResponse.ci, inviteResponse.pl);
                        break;

                    case KmxEventStatus.KmxEvent_LeaveChatroomResponse:
                        MsgS2CLeaveChatRoom msgLeave = new MsgS2CLeaveChatRoom(dataStr);
                        // The room is removed from the chat list form only when process returns
                        // true.
                        if (msgLeave.process())
                        {
                            if (mTargetComm != null)
                            {
                                ((FrmComm)mTargetComm).leaveRoom(msgLeave.ci);
                            }
                        }
                        break;

                    case KmxEventStatus.KmxEvent_CallEcho:
                        MsgS2CCallResponse callResponse = new MsgS2CCallResponse(dataStr);
                        // The echo is passed to the open room window only when process returns
                        // true.
                        if (callResponse.process())
                        {
                            if (_ChatRoomTarget.ContainsKey(callResponse.message.chatRoomID))
                            {
                                if (_ChatRoomTarget != null)
                                {
                                    ((FrmTalk)_ChatRoomTarget[callResponse.message.chatRoomID]).callResponse(callResponse.message);
                                }
                            }
                        }
                        break;

                    case KmxEventStatus.KmxEvent_CheckMessageEcho:
                        System.Diagnostics.Debug.WriteLine("##############################  1111111111111111111 KmxEvent_CheckMessageEcho");
                        // After the server echoes a read, the unread counts are fetched again from
                        // the server instead of being adjusted locally.
                        readMessageCountRequest();
                        break;

                    case KmxEventStatus.KmxEvent_CheckMessageResponse:
                        System.Diagnostics.Debug.WriteLine("##############################  222222222222222222 KmxEvent_CheckMessageResponse");
                        // Re-queries the unread count only when the main form's chat count and the
                        // chat list form's count disagree. Both forms must be registered, since
                        // they are cast without a null check.
                        if (((FrmMain)mTargetMain).getCommMsgCount() != ((FrmComm)mTargetComm).getnewMessageCount())
                        {
                            readMessageCountRequest();
                        }
                        break;

                    case KmxEventStatus.KmxEvent_UserProfileUpdate:
                        MsgS2CUserProfileUpdate userProfileUpdate = new MsgS2CUserProfileUpdate(dataStr);
                        // Uses the chDeptCd that userProfileUpdateRequest stored on myObjInfo
                        // before sending, so this response has to follow that call while myObjInfo
                        // is set. resetMammYn runs before setMammYn so the old marker is cleared
                        // before the new department is marked.
                        if (userProfileUpdate.process())
                        {
                            _organizationManager.resetMammYn(myObjInfo.data.userName);
                            _organizationManager.setMammYn(myObjInfo.data.userName, myObjInfo.chDeptCd);
                            myObjInfo.updateProfile();
                        }
                        break;

                    case KmxEventStatus.KmxEvent_UserProfile:
                        MsgS2CUserProfile userProfile = new MsgS2CUserProfile(dataStr);
                        if (userProfile.process())
                        {
                            // The profile is routed to myObjInfo when it belongs to the logged-in
                            // user and to objInfo otherwise. Each window is raised with the
                            // TopMost toggle.
                            if (mTargetMain != null && ((FrmMain)mTargetMain)._LoginUserID == userProfile.data.userName)
                            {
                                if (myObjInfo != null)
                                {
                                    myObjInfo.setUserInfo(userProfile.data);
                                    myObjInfo.Refresh();
                                    myObjInfo.TopMost = true;
                                    myObjInfo.TopMost = false;
                                }
                            }
                            else
                            {
                                if (objInfo != null)
                                {
                                    objInfo.setUserInfo(userProfile.data);
                                    objInfo.Refresh();
                                    objInfo.TopMost = true;
                                    objInfo.TopMost = false;
                                }
                            }
                        }
                        break;

                    case KmxEventStatus.KmxEvent_ChangeMessageStatusResponse:
                        MsgS2CChangeMessageStatus changeStatus = new MsgS2CChangeMessageStatus(dataStr);
                        if (changeStatus.process())
                        {
                            // The status letter selects the action: "I" and "R" set or clear the
                            // important flag in the cubby, "E" removes the message from the cubby
                            // and re-queries the unread counts, and "S" is passed to the open chat
                            // window. Any other letter does nothing.
                            bool _important = false;
                            if (changeStatus.ms.Equals("I"))
                            {
                                _important = true;
                                if (mTargetCubby != null)
                                {
                                    ((FrmCubby)mTargetCubby).setImportant_yn(_important, changeStatus.smi);
                                }
                            }
                            else if (changeStatus.ms.Equals("R"))
                            {
                                _important = false;
                                if (mTargetCubby != null)
                                {
                                    ((FrmCubby)mTargetCubby).setImportant_yn(_important, changeStatus.smi);
                                }
                            }
                            else if (changeStatus.ms.Equals("E"))
                            {
                                if (mTargetCubby != null)
                                {
                                    ((FrmCubby)mTargetCubby).deleteMessage(changeStatus.smi);
                                }
                                readMessageCountRequest();
                            }
                            else if (changeStatus.ms.Equals("S"))
                            {
                                if (_ChatRoomTarget.ContainsKey(changeStatus.ci))
                                {
                                    if (_ChatRoomTarget != null)
                                    {
                                        ((FrmTalk)_ChatRoomTarget[changeStatus.ci]).resultChangeMessage(changeStatus.smi, changeStatus.ms);
                                    }
                                }
                            }
                        }
                        break;

                    case KmxEventStatus.KmxEvent_MessageReadRecipientResponse:
                        MsgS2CMessageReadRecipient readRecipient = new MsgS2CMessageReadRecipient(dataStr);
                        readRecipient.process();
                        // The readers list goes to the open chat window for that room; if there is
                        // none it goes to the cubby.
                        if (_ChatRoomTarget.ContainsKey(readRecipient.ci))
                        {
                            ((FrmTalk)_ChatRoomTarget[readRecipient.ci]).readUserView(readRecipient._readDataList);
                        }
                        else
                        {
                            if (mTargetCubby != null)
                            {
                                ((FrmCubby)mTargetCubby).readUserView(readRecipient._readDataList);
                            }
                        }
                        break;

                    case KmxEventStatus.KmxEvent_PresenceUpdate:
                        MsgS2CPresence msgPresence = new MsgS2CPresence(dataStr, _organizationManager);
                        msgPresence.process();
                        break;

                    case KmxEventStatus.KmxEvent_AllPresenceUpdate:
                        MsgS2CAllPresence allPresence = new MsgS2CAllPresence(dataStr, _organizationManager);
                        // process updates every user's presence and returns the logged-in user's
                        // own value. That value is shown on the main form before the organization
                        // and my-list forms redraw.
                        int myPresence = allPresence.process(userName);
                        setMyPresence(myPresence);
                        if (mTargetOrganic != null)
                        {
                            ((FrmOrganic)mTargetOrganic).initOrgData();
                        }
                        if (mTargetMyList != null)
                        {
                            ((FrmMylist)mTargetMyList).addMyList();
                        }
                        break;

                    case KmxEventStatus.KmxEvent_Audio_BeginResponse:
                        MsgS2CBeginAudioResponse beginAudioResponse = new MsgS2CBeginAudioResponse(dataStr);
                        beginAudioResponse.process();
                        // The response is kept in _sendBeginAudio so the later KmxEvent_Audio_Done
                        // can be matched to this room and message.
                        _sendBeginAudio = beginAudioResponse;
                        if (_sendBeginAudio != null)
                        {
                            if (_ChatRoomTarget.ContainsKey(_sendBeginAudio.message.chatRoomID))
                            {
                                ((FrmTalk)_ChatRoomTarget[_sendBeginAudio.message.chatRoomID]).addVoice();
                                // Recipients are taken from the open window's _rcvIDs, and the
                                // user's own ID is dropped. Example: _rcvIDs "a,me,b" with
                                // userName "me" gives "a,b". If the user is the only entry, minus
                                // stays empty and to keeps the original list. The Contains test is
                                // only a substring check; the split loop does the exact
                                // comparison.
                                beginAudioResponse.message.to = ((FrmTalk)_ChatRoomTarget[_sendBeginAudio.message.chatRoomID])._rcvIDs;
                                if (beginAudioResponse.message.to.Contains(userName))
                                {
                                    string[] toSplit = beginAudioResponse.message.to.Split(',');
                                    string minus = "";
                                    for (int j = 0; j < toSplit.Length; j++)
                                    {
                                        string recipient = toSplit[j];
                                        if (!userName.Equals(recipient))
                                        {
                                            minus += recipient;
                                            minus += ",";
                                        }
                                    }
                                    if (minus.Length > 0)
                                    {
                                        minus = minus.Substring(0, minus.Length - 1);
                                        beginAudioResponse.message.to = minus;
                                    }
                                }
                                // The message is marked as sent by the user and already read, so
                                // messageNoti does not count it as unread.
                                beginAudioResponse.message.from = userName;
                                beginAudioResponse.message.readYN = 1;
                                messageNoti(beginAudioResponse.message);
                            }
                        }
                        break;

                    case KmxEventStatus.KmxEvent_Audio_Begin:
                        MsgS2CBeginAudioMessage beginAudio = new MsgS2CBeginAudioMessage(dataStr, userName);
                        beginAudio.process();
                        _beginAudio = beginAudio;
                        // Only live voice messages (isSaf 0) are shown here. Stored ones are
                        // notified from the KmxEvent_NotifyAudioSaf case, with isSaf forced to 1.
                        if (beginAudio.message.isSaf == 0)
                        {
                            messageNoti(beginAudio.message);
                        }
                        break;

                    case KmxEventStatus.KmxEvent_Audio_End:
                        MsgS2CEndAudioMessage endAudio = new MsgS2CEndAudioMessage(dataStr);
                        endAudio.process();
                        // Completed by messageNotiEndAudio using the room and smi saved at Begin;
                        // an End with no pending Begin is dropped there.
                        messageNotiEndAudio(endAudio.message);
                        break;

                    case KmxEventStatus.KmxEvent_Audio_Done:
                        MsgS2CAudioDone audioDone = new MsgS2CAudioDone(dataStr);
                        audioDone.process();
                        messageAudioDone(audioDone.message);
                        break;

                    case KmxEventStatus.KmxEvent_Audio_Terminate:
                        break;

                    case KmxEventStatus.KmxEvent_NotifyAudioSaf:
                        MsgS2CNotifyBeginAudioMessage notifyAudioSaf = new MsgS2CNotifyBeginAudioMessage(dataStr);
                        notifyAudioSaf.process();
                        // isSaf is forced to 1 before notification, so messageNoti treats this as
                        // a stored message rather than a live one.
                        notifyAudioSaf.message.isSaf = 1;
                        messageNoti(notifyAudioSaf.message);
                        break;

                    case KmxEventStatus.KmxEvent_NotifyGroupUserUpdate:
                        MsgS2CNotifyGroupUserUpdate notifyGroupUserUpdate = new MsgS2CNotifyGroupUserUpdate(dataStr, _myListManager);
                        notifyGroupUserUpdate.process();
                        if (mTargetMyList != null)
                        {
                            ((FrmMylist)mTargetMyList).addMyList();
                        }
                        break;

                    case KmxEventStatus.KmxEvent_NotifyGroupAdd:
                        MsgS2CNotifyGroupAdd notifyGroupAdd = new MsgS2CNotifyGroupAdd(dataStr, _myListManager);
                        notifyGroupAdd.process();
                        if (mTargetMyList != null)
                        {
                            ((FrmMylist)mTargetMyList).addMyList();
                        }
                        break;

                    case KmxEventStatus.KmxEvent_NotifyGroupUpdate:
                        MsgS2CNotifyGroupUpdate notifyGroupUpdate = new MsgS2CNotifyGroupUpdate(dataStr, _myListManager);
                        notifyGroupUpdate.process();
                        if (mTargetMyList != null)
                        {
                            ((FrmMylist)mTargetMyList).addMyList();
                        }
                        break;

                    case KmxEventStatus.KmxEvent_NotifyGroupDelete:
                        MsgS2CNotifyGroupDelete notifyGroupDelete = new MsgS2CNotifyGroupDelete(dataStr, _myListManager);
                        notifyGroupDelete.process();
                        if (mTargetMyList != null)
                        {
                            ((FrmMylist)mTargetMyList).deleteGroup(notifyGroupDelete.gid, notifyGroupDelete.rst);
                        }
                        break;

                    case KmxEventStatus.KmxEvent_NotifyTextMessage:
                        MsgS2CNotifyTextMessage notifyText = new MsgS2CNotifyTextMessage(dataStr, userName);
                        notifyText.process();
                        messageNoti(notifyText.message);
                        break;

                    case KmxEventStatus.KmxEvent_NotifyCallMessage:
                        MsgS2CNotifyCallMessage notifyCall = new MsgS2CNotifyCallMessage(dataStr, userName);
                        notifyCall.process();
                        messageNoti(notifyCall.message);
                        // The call sound plays only for live calls, and only when the CALLPLAY
                        // setting is exactly "TRUE".
                        if (notifyCall.message.isSaf == 0)
                        {
                            string callPlay = UtilConfig.GetSetting(Application.ExecutablePath, "CALLPLAY");
                            if (callPlay == "TRUE")
                            {
                                playCall();
                            }
                        }
                        break;

                    case KmxEventStatus.KmxEvent_NotifyCheckMessage:
                        MsgS2CNotifyCheckedMessage checkedMessage = new MsgS2CNotifyCheckedMessage(dataStr);
                        checkedMessage.process();
                        // Single read notice: checkMove adjusts counts when the notice targets the
                        // user and updates the open window.
                        checkMove(checkedMessage.ci, checkedMessage.cmi, checkedMessage.to, checkedMessage.ur);
                        break;

                    case KmxEventStatus.KmxEvent_NotifyCheckMessageResponse:
                        MsgS2CNotifyChatroomCheckedMessage chatroomChecked = new MsgS2CNotifyChatroomCheckedMessage(dataStr);
                        chatroomChecked.process();
                        // Batch read notice for a whole room; see checkChatroomMove.
                        checkChatroomMove(chatroomChecked);
                        break;

                    case KmxEventStatus.KmxEvent_NotifyInviteChatroom:
                        MsgS2CNotifyInvite notiInvite = new MsgS2CNotifyInvite(dataStr);
                        notiInvite.process();
                        // Handled the same way as the invite response above, for an invitation
                        // made by someone else.
                        if (_ChatRoomTarget.ContainsKey(notiInvite.ci))
                        {
                            List<OrganizationData> notiInvitedList = getOrgUserListData(notiInvite.apl);
                            foreach (OrganizationData notiInvitedData in notiInvitedList)
                            {
                                MyListuserType notiInvitedUser = new MyListuserType();
                                notiInvitedUser._myName = notiInvitedData.nickName;
                                notiInvitedUser._status = notiInvitedData.getPresence();
                                notiInvitedUser._myID = notiInvitedData.userName;
                                notiInvitedUser.OrgData = notiInvitedData;
                                ((FrmTalk)_ChatRoomTarget[notiInvite.ci]).addUser(notiInvitedUser);
                            }
                        }
                        ((FrmComm)mTargetComm).inviteUser(notiInvite.ci, notiInvite.pl);
                        break;

                    case KmxEventStatus.KmxEvent_NotifyLeaveChatroom:
                        MsgS2CNotifyLeave notifyLeave = new MsgS2CNotifyLeave(dataStr);
                        notifyLeave.process();
                        // The leaving user is removed from the open window if there is one, and
                        // always from the chat list form's entry.
                        if (_ChatRoomTarget.ContainsKey(notifyLeave.ci))
                        {
                            ((FrmTalk)_ChatRoomTarget[notifyLeave.ci]).deleteUser(notifyLeave.unm);
                        }
                        ((FrmComm)mTargetComm).leaveUser(notifyLeave.ci, notifyLeave.unm);
                        break;

                    case KmxEventStatus.KmxEvent_NotifyChangeMessageStatus:
                        break;

                    case KmxEventStatus.KmxEvent_NotifyPresenceUpdate:
                        MsgS2CNotifyPresenceUpdate notifyPresence = new MsgS2CNotifyPresenceUpdate(dataStr);
                        notifyPresence.process();
                        // Passes the user, presence and online values to notifyPresenceUpdate,
                        // which updates the model and every view.
                        notifyPresenceUpdate(notifyPresence.cu, notifyPresence.ps, notifyPresence.ol);
                        break;

                    case KmxEventStatus.KmxEvent_NotifyBatchPresenceUpdate:
                        try
                        {
                            // Parsing happens here, but applying the updates runs on a new thread,
                            // which uses Invoke for each form. Parse errors are caught and logged
                            // here, separately from the outer handler.
                            MsgS2CBatchNotifyPresenceUpdate batchPresence = new MsgS2CBatchNotifyPresenceUpdate(dataStr);
                            batchPresence.process();
                            if (batchPresence.psList != null)
                            {
                                Thread batchThread = new Thread(() => notifyBatchPresenceUpdate(batchPresence));
                                batchThread.Start();
                            }
                        }
                        catch (Exception batchError)
                        {
                            LogWriter.LogWrite("Error NotifyBatchPresenceUpdate=" + batchError);
                        }
                        break;

                    case KmxEventStatus.KmxEvent_UnReadMessageCountResponse:
                        MsgS2CUnReadMessageCount unreadCount = new MsgS2CUnReadMessageCount(dataStr);
                        unreadCount.process();
                        // The server's counts replace the local ones, and newCount then recomputes
                        // _total and shows it.
                        _ccnt = unreadCount.ccnt;
                        _scnt = unreadCount.scnt;
                        _total = unreadCount.ccnt + unreadCount.scnt;
                        newCount();
                        break;

                    case KmxEventStatus.KmxEvent_ExportChatRoomResponse:
                        MsgS2CExportChatRoomResponse exportChatRoom = new MsgS2CExportChatRoomResponse(dataStr);
                        exportChatRoom.process();
                        if (exportChatRoom.ci != null && _ChatRoomTarget.ContainsKey(exportChatRoom.ci))
                        {
                            ((FrmTalk)_ChatRoomTarget[exportChatRoom.ci]).exportComplete(exportChatRoom.fn);
                        }
                        break;

                    case KmxEventStatus.KmxEvent_ServerNotification:
                        if (mTargetMain != null)
                        {
                            // Clears the stored user ID, password, PIN and auto-login flag before
                            // logging out, so the next start shows an empty login form.
                            UtilConfig.SetSetting(Application.ExecutablePath, "USERID", "");
                            UtilConfig.SetSettingDEC(Application.ExecutablePath, "USERPW", "");
                            UtilConfig.SetSettingDEC(Application.ExecutablePath, "PINNO", "");
                            UtilConfig.SetSetting(Application.ExecutablePath, "AUTOLOGIN", "");
                            ((FrmMain)mTargetMain).logout();
                        }
                        break;

                    case KmxEventStatus.KmxEvent_SessionListResponse:
                        MsgS2CSessionList sessionList = new MsgS2CSessionList(dataStr);
                        sessionList.process();
                        if (mTargetSession != null)
                        {
                            ((FrmSession)mTargetSession).addSessionList(sessionList._sessionDataList);
                        }
                        break;

                    case KmxEventStatus.KmxEvent_SessionDisconnectResponse:
                        MsgS2CSessionDisconnect sessionDisconnect = new MsgS2CSessionDisconnect(dataStr);
                        sessionDisconnect.process();
                        if (mTargetSession != null)
                        {
                            ((FrmSession)mTargetSession).deleteItem();
                        }
                        break;

                    case KmxEventStatus.KmxEvent_ChatroomNameUpdateResponse:
                        MsgS2CChatRoomNameUpdate nameUpdate = new MsgS2CChatRoomNameUpdate(dataStr, _chatRoomDataManager);
                        nameUpdate.process();
                        if (mFrmChatRoomNameUpdate != null)
                        {
                            mFrmChatRoomNameUpdate.chatRoomNameResult(nameUpdate.rst);
                        }
                        // On rst 0, the new name, which process has already stored in
                        // _chatRoomDataManager, is copied into the open window's title.
                        if (nameUpdate.rst == 0)
                        {
                            if (mTargetComm != null)
                            {
                                ((FrmComm)mTargetComm).resultNameChange();
                            }
                            if (_ChatRoomTarget.ContainsKey(nameUpdate.ci))
                            {
                                // Scans the chat room list for the renamed room and stops at the
                                // first match.
                                foreach (ChatRoomData nameRoomData in _chatRoomDataManager._chatRoomDataList)
                                {
                                    if (nameRoomData.chatRoom_Id == nameUpdate.ci)
                                    {
                                        ((FrmTalk)_ChatRoomTarget[nameUpdate.ci]).isNameChange = nameRoomData.chatroomNameChange_YN;
                                        ((FrmTalk)_ChatRoomTarget[nameUpdate.ci]).titleName = nameRoomData.chatRoom_Name;
                                        ((FrmTalk)_ChatRoomTarget[nameUpdate.ci]).setTitle();
                                        break;
                                    }
                                }
                            }
                        }
                        // The rename dialog slot is cleared on every response, whether or not the
                        // rename succeeded.
                        mFrmChatRoomNameUpdate = null;
                        break;

                    case KmxEventStatus.KmxEvent_NotifyChatroomNameUpdateResponse:
                        // Same title refresh as the rename response, for a rename made by another
                        // participant; there is no dialog to notify here.
                        MsgS2CNotifyChatRoomNameUpdate notifyNameUpdate = new MsgS2CNotifyChatRoomNameUpdate(dataStr, _chatRoomDataManager);
                        notifyNameUpdate.process();
                        if (mTargetComm != null)
                        {
                            ((FrmComm)mTargetComm).resultNameChange();
                        }
                        if (_ChatRoomTarget.ContainsKey(notifyNameUpdate.ci))
                        {
                            foreach (ChatRoomData notifyNameRoomData in _chatRoomDataManager._chatRoomDataList)
                            {
                                if (notifyNameRoomData.chatRoom_Id == notifyNameUpdate.ci)
                                {
                                    ((FrmTalk)_ChatRoomTarget[notifyNameUpdate.ci]).isNameChange = notifyNameRoomData.chatroomNameChange_YN;
                                    ((FrmTalk)_ChatRoomTarget[notifyNameUpdate.ci]).titleName = notifyNameRoomData.chatRoom_Name;
                                    ((FrmTalk)_ChatRoomTarget[notifyNameUpdate.ci]).setTitle();
                                    break;
                                }
                            }
                        }
                        break;
                }
                LogWriter.DebugLogWrite("commonCallbackUM end uMThread = " + (KmxEventStatus)kmxEvent);
            }
            catch (Exception ex)
            {
                // Logs the event name and the exception, so one failing event does not stop the
                // callback from handling later ones.
                LogWriter.DebugLogWrite("commonCallbackUM message process error= " + (KmxEventStatus)kmxEvent + ". err=" + ex);
            }
        }
        #endregion

        #region PlayVoiceMessage
        public void playCall()
        {
            // Plays the embedded call sound. SoundPlayer.Play returns without waiting for the
            // sound to finish.
            System.Media.SoundPlayer player = new System.Media.SoundPlayer(global::GALSATOR.ET.UM.UM001.Properties.Resources.call_msg);
            player.Play();
        }
        #endregion

        #region Attach
        private void percentDoneCallbackUM(int progress, int total, char isDownload, IntPtr chatroomid, IntPtr messageid)
        {
        }

        /// <summary>
        /// Routes an upload result to the chat window whose room ID came back with it. If that
        /// window has closed, the result is dropped.
        /// </summary>
        private void uploadCompleteCallbackUM(IntPtr resultUrl, IntPtr chatroomid, IntPtr messageid)
        {
            string chatRoomId = UtilCore.GetIntPtrtoString(chatroomid);
            if (_ChatRoomTarget.ContainsKey(chatRoomId))
            {
                ((FrmTalk)_ChatRoomTarget[chatRoomId]).uploadComplete(UtilCore.GetIntPtrtoString(resultUrl), UtilCore.GetIntPtrtoString(messageid));
            }
        }

        /// <summary>
        /// Routes a download result to the open window for the room; '1' becomes true, anything
        /// else false.
        /// </summary>
        private void downloadCompleteCallbackUM(char isSucceeded, IntPtr chatroomid, IntPtr messageid)
        {
            string chatRoomId = UtilCore.GetIntPtrtoString(chatroomid);
            if (_ChatRoomTarget.ContainsKey(chatRoomId))
            {
                ((FrmTalk)_ChatRoomTarget[chatRoomId]).downloadComplete(isSucceeded == '1', UtilCore.GetIntPtrtoString(messageid));
            }
        }

        #endregion

        #region ScreenLink Call
        public void screenLinkCall(string _from, string _screenId, string _metadata)
        {
        }
        #endregion        
        #region Login
        /// <summary>
        /// Stores the credentials and sets isLogin before calling the core, because later events
        /// such as the group list response check isLogin. passwordType is always 0. Only an
        /// immediate error other than KmxErrorNone or KmxErrorAlreadyinitialize is reported here;
        /// success is reported later through the callbacks.
        /// </summary>
        public void login(string id, string pass, string pin, int serverType, string version)
        {
            isLogin = true;
            userName = id;
            userPassWord = pass;
            // _organizationManager needs the user name before the organization list is parsed.
            _organizationManager.userName = userName;

            IntPtr userID = UtilCore.GetString(id);
            IntPtr password = UtilCore.GetString(pass);
            IntPtr userPin = UtilCore.GetString(pin);
            IntPtr ver = UtilCore.GetString(version);

            //Kmx login
            KmxErrorCode result = KmxLogInServerUM(userID, password, userPin, ver, 0, serverType);
            if (result != KmxErrorCode.KmxErrorNone && result != KmxErrorCode.KmxErrorAlreadyinitialize)
            {
                ((Login)mTargetLogin).loginResult((int)result);
            }
        }

        public void logout()
        {
            KmxLogout();
        }
        #endregion

        #region Thread method
        /// <summary>
        /// Runs on the thread started by init. It only calls organizationListRequest with the last
        /// organization update date, which starts makeSendOrganization on a thread of its own.
        /// </summary>
        public void initThread()
        {
            organizationListRequest(_organizationManager.getLastDate());
        }

        #endregion

        #region organization
        /// <summary>
        /// Called from the LoginResponse case, so the organization download does not run inside the
        /// native callback.
        /// </summary>
        public void init()
        {
            Thread thread = new Thread(initThread);
            thread.Start();
        }

        /// <summary>
        /// Shared with makeSendOrganization: organizationListRequest writes it just before starting
        /// that thread, and the thread reads it to build the URL.
        /// </summary>
        public string organizationUpdateDate = "";
        public void organizationListRequest(string date)
        {
            organizationUpdateDate = date;
            Thread orgRequest = new Thread(makeSendOrganization);
            orgRequest.Start();
        }

        public List<OrganizationData> getOrganizationData(int level, string departmentId)
        {
            return _organizationManager.getOrganizationData(level, departmentId);
        }

        public List<OrganizationData> getOrgSearchData(string searchData)
        {
            return _organizationManager.getOrgSearchData(searchData);
        }

        /// <summary>
        /// A null, empty or whitespace-only name falls back to the logged-in user; for example,
        /// getOrgUserInfoData(" ") returns the record for userName.
        /// </summary>
        public OrganizationData getOrgUserInfoData(string userName)
        {
            if (userName == null || userName.Trim().Length == 0)
            {
                userName = this.userName;
            }
            return _organizationManager.getOrgUserInfoData(userName);
        }

        public bool isIncludeDepartment(string userid, string targetDeptcd)
        {
            return _organizationManager.isIncludeDepartment(userid, targetDeptcd);
        }

        public int departmentIncludedUserCount(string departmentId)
        {
            return _organizationManager.departmentIncludedUserCount(departmentId);
        }

        public List<OrganizationData> getAllOrganizationData(string departmentId)
        {
            return _organizationManager.getAllOrganizationData(departmentId);
        }

        public List<OrganizationData> getAllOrganizationId(string departmentId)
        {
            return _organizationManager.getAllOrganizationId(departmentId);
        }

        /// <summary>
        /// Same blank-name fallback as getOrgUserInfoData, delegated to the manager's
        /// getOrgUserData.
        /// </summary>
        public OrganizationData getOrgUserData(string userName)
        {
            if (userName == null || userName.Trim().Length == 0)
            {
                userName = this.userName;
            }
            return _organizationManager.getOrgUserData(userName);
        }
        #endregion

        /// <summary>
        /// Returns 0 when the logged-in user has no organization record, for example before the
        /// organization list has loaded.
        /// </summary>
        public int getMyPresence()
        {
            OrganizationData _orgData = _organizationManager.getOrgUserData(userName);
            if (_orgData == null)
            {
                return 0;
            }
            return _orgData.getMyPresence();
        }

        #region MyList
        /// <summary>
        /// The reply arrives as KmxEvent_GroupListResponse, which fills _myListManager and, during
        /// login, finishes the login sequence.
        /// </summary>
        public void groupListRequest(string date)
        {
            //date [yyyyMMddHHmmssSSS]

            IntPtr _updateDate = UtilCore.GetString(date);
            KmxSendGroupList(_updateDate);
        }

        /// <summary>
        /// The reply arrives as KmxEvent_GroupUserListResponse and is parsed into _myListManager.
        /// </summary>
        public void groupUserListRequest(string groupid, string updateDate)
        {
            IntPtr _groupId = UtilCore.GetString(groupid);
            IntPtr _updateDate = UtilCore.GetString(updateDate);
            KmxSendGroupUserList(_groupId, _updateDate);
        }

        public void groupAddRequest(string name)
        {
            IntPtr _group = UtilCore.GetString(name);
            KmxSendGroupAdd(_group);
        }

        public void groupUpdateRequest(string gid, string name)
        {
            IntPtr _gid = UtilCore.GetString(gid);
            IntPtr _name = UtilCore.GetString(name);
            KmxSendGroupUpdate(_gid, _name);
        }

        public void groupDeleteRequest(string gid)
        {
            IntPtr _gid = UtilCore.GetString(gid);
            KmxSendGroupDelete(_gid);
        }

        /// <summary>
        /// All four strings are passed as native pointers. The reply,
        /// KmxEvent_GroupUserUpdateResponse, refreshes the my-list form.
        /// </summary>
        public void groupUserUpdateRequest(string groupID, string addList, string deleteList, string addGroupID, int groupType)
        {
            IntPtr _groupID = UtilCore.GetString(groupID);
            IntPtr _addList = UtilCore.GetString(addList);
            IntPtr _deleteList = UtilCore.GetString(deleteList);
            IntPtr _addGroupID = UtilCore.GetString(addGroupID);
            KmxSendGroupUserUpdate(_groupID, _addList, _deleteList, _addGroupID, groupType);
        }

        /// <summary>
        /// Checks the name against the groups held by _myListManager; no server call is made.
        /// </summary>
        public bool duplicationGroup(string groupName)
        {
            return _myListManager.duplicationGroup(groupName);
        }

        //내부 그룹 리스트
        public List<MyListData> getMyList(long groupId)
        {
            return _myListManager.getMyList(groupId);
        }

        //전체 그룹의 사용자
        public List<MyListData> getMyHaveUserList()
        {
            return _myListManager.getMyHaveUserList();
        }

        public List<MyListData> getMyListSearchData(string searchData)
        {
            return _myListManager.getMyListSearchData(searchData);
        }
        #endregion

        #region CreateChatRoom
        /// <summary>
        /// callType is saved before sending so the create response can be routed to the form that
        /// asked; see the CreateChatRoomResponse case for the mapping.
        /// </summary>
        public void createChatRoomRequest(string recipientList, int chatRoomType, int callType)
        {
            this.callType = callType;
            IntPtr _recipients = UtilCore.GetString(recipientList);
            KmxSendCreateChatRoom(_recipients, chatRoomType);
        }

        #endregion

        /// <summary>
        /// Fetches the list over HTTP through getChatRoomList rather than through the native core,
        /// using the main form's login ID. mTargetMain must be a registered FrmMain.
        /// </summary>
        public void chatRoomListRequest()
        {
            getChatRoomList(((FrmMain)mTargetMain)._LoginUserID);
        }

        public void inviteChatRoomRequest(string chatRoomID, string inviteList, int chatRoomType)
        {
            IntPtr _chatRoomID = UtilCore.GetString(chatRoomID);//from관련 없음
            IntPtr _inviteList = UtilCore.GetString(inviteList);
            KmxSendInviteChatRoom(_chatRoomID, _inviteList, chatRoomType);
        }

        /// <summary>
        /// Removes the room locally first, then tells the server, then subtracts that room's unread
        /// messages from _ccnt. Example: _ccnt 5 with a room that has 3 unread leaves 2; a room
        /// with 7 would give -2, which is floored to 0.
        /// </summary>
        public void leaveChatRoomRequest(string chatRoomID, int chatRoomType)
        {
            IntPtr _chatRoomID = UtilCore.GetString(chatRoomID);//from관련 없음
            int _new_message_count = 0;
            foreach (ChatRoomData chatRoomData in _chatRoomDataManager._chatRoomDataList)
            {
                if (chatRoomData.chatRoom_Id == chatRoomID)
                {
                    _new_message_count = chatRoomData.new_message_count;
                    // The break directly after Remove keeps the foreach from continuing over the
                    // list it has just changed.
                    _chatRoomDataManager._chatRoomDataList.Remove(chatRoomData);
                    break;
                }
            }
            if(_ChatRoomTarget.ContainsKey(chatRoomID))
            {
                _ChatRoomTarget.Remove(chatRoomID);
            }            
            KmxSendLeaveChatRoom(_chatRoomID, chatRoomType);
            _ccnt -= _new_message_count;
            if (_ccnt < 0)
            {
                _ccnt = 0;
            }
            newCount();
        }

        /// <summary>
        /// Opens a new chat window for a room that has none yet. Participants come from the
        /// chatParticipantList HTTP endpoint, and each is resolved to an organization record and
        /// added with the default header picture before setOldList and Show are called. An empty
        /// participant response splits into one empty name, which getOrgUserData resolves to the
        /// logged-in user.
        /// </summary>
        public void resultCreateChatRoom(string chatRoomId, int chatRoomType)
        {
            Image userPhoto = Properties.Resources.ico_header_user_pic;
            FrmTalk talk = new FrmTalk();
            talk._objCore = this;
            talk.nChatRoomType = chatRoomType;
            talk._LoginUserID = ((FrmMain)mTargetMain)._LoginUserID;
            talk._RoomID = chatRoomId;
            talk._objMain = (FrmComm)mTargetComm;

            string users = getChatRoomParticipantList(((FrmMain)mTargetMain)._LoginUserID, chatRoomId);

            string[] userSplit = users.Split(',');
            MyListuserType user = new MyListuserType();
            for (int j = 0; j < userSplit.Length; j++)
            {
                OrganizationData data = getOrgUserData(userSplit[j]);
                user = new MyListuserType();
                user._myName = data.nickName;
                user._myPhotoUrl = data.picturlUrl;
                user._myPhoto = userPhoto;
                user._status = data.getPresence();
                user._myID = data.userName;
                user.OrgData = data;
                talk.addUser(user);
            }
            talk.setOldList();
            talk.Show();
        }

        /// <summary>
        /// Returns the manager's own list rather than a copy, so callers see later changes and any
        /// change they make affects the manager.
        /// </summary>
        public List<ChatRoomData> getChatRoomList()
        {
            return _chatRoomDataManager._chatRoomDataList;
        }

        /// <summary>
        /// Linear search that returns the first room with a matching ID, or null when none matches.
        /// </summary>
        public ChatRoomData getChatRoom(string ci)
        {
            foreach (ChatRoomData crd in _chatRoomDataManager._chatRoomDataList)
            {
                if (crd.chatRoom_Id == ci)
                {
                    return crd;
                }
            }
            return null;
        }

        /// <summary>
        /// All string arguments are passed as native pointers. The server's answer arrives as
        /// KmxEvent_TextMessageResponse and is routed by chat room ID.
        /// </summary>
        public void textMessageUMRequest(string pRecipients, string pMsg, string pChatRoomID, string pMessageID, int nChatRoomType, int nMessageType)
        {
            IntPtr _pRecipients = UtilCore.GetString(pRecipients);
            IntPtr _pMsg = UtilCore.GetString(pMsg);
            IntPtr _pChatRoomID = UtilCore.GetString(pChatRoomID);
            IntPtr _pMessageID = UtilCore.GetString(pMessageID);
            IntPtr _pMobileSendYn = UtilCore.GetString("1");

            KmxSendTextMessageUM(_pRecipients, _pMsg, _pChatRoomID, _pMessageID, _pMobileSendYn, nChatRoomType, nMessageType, (int)KmxMsgLevel.KmxMsgGeneral);
        }

        /// <summary>
        /// Sends the message for a file that has already been uploaded, using pServerUrl as its
        /// location, with the same mobile flag and level as text messages.
        /// </summary>
        public void attachFileSendMessageUMRequest(string pRecipients, string pServerUrl, string pFileName, int fileSize, string pChatRoomID, string pMessageID, int nChatRoomType, int nMessageType)//서버에 메시지 주기
        {
            IntPtr _pRecipients = UtilCore.GetString(pRecipients);
            IntPtr _pServerUrl = UtilCore.GetString(pServerUrl);
            IntPtr _pFileName = UtilCore.GetString(pFileName);
            IntPtr _pChatRoomID = UtilCore.GetString(pChatRoomID);
            IntPtr _pMessageID = UtilCore.GetString(pMessageID);
            IntPtr _pMobileSendYn = UtilCore.GetString("1");

            KmxAttachFileSendMessageUM(_pRecipients, _pServerUrl, _pFileName, fileSize, _pChatRoomID, _pMessageID, _pMobileSendYn, nChatRoomType, nMessageType, (int)KmxMsgLevel.KmxMsgGeneral);
        }

        /// <summary>
        /// The echo comes back as KmxEvent_CallEcho, and the notification to others as
        /// KmxEvent_NotifyCallMessage.
        /// </summary>
        public void callMessageRequest(string recipients, string chatRoomID, string messageID, int chatRoomType)
        {
            IntPtr _recipients = UtilCore.GetString(recipients);
            IntPtr _chatRoomID = UtilCore.GetString(chatRoomID);
            IntPtr _messageID = UtilCore.GetString(messageID);
            KmxSendCallMessage(_recipients, _chatRoomID, _messageID, chatRoomType);
        }

        /// <summary>
        /// Builds a client message ID from the user name, a dash and the current milliseconds, for
        /// example "me-" followed by the millisecond count. When isSave is true, the savebox count
        /// also drops by one, floored at 0, and is republished.
        /// </summary>
        public void checkMessageRequest(string chatRoomID, string checkedSmi, bool isSave)
        {
            string sendMessageId = userName + "-" + UtilCore.CurrentTimeMillis();
            IntPtr _chatRoomID = UtilCore.GetString(chatRoomID);
            IntPtr _checkedSmi = UtilCore.GetString(checkedSmi);
            IntPtr _messageID = UtilCore.GetString(sendMessageId);//그냥 스트링으로만 넘겨줌
            KmxSendCheckMessage(_chatRoomID, _checkedSmi, _messageID);

            if (isSave)
            {
                _scnt--;
                if (_scnt < 0)//음수 카운트방지
                {
                    _scnt = 0;
                }
                newCount();
            }
        }

        /// <summary>
        /// numberOfMessage and previousNext are passed through unchanged. The reply is routed to
        /// the open room by KmxEvent_SafListResponse.
        /// </summary>
        public void safListRequest(string chatRoomID, string lastMessageID, string searchString, int searchType, int numberOfMessage, int previousNext)
        {
            IntPtr _chatRoomID = UtilCore.GetString(chatRoomID);
            IntPtr _lastMessageID = UtilCore.GetString(lastMessageID);//그냥 스트링으로만 넘겨줌
            IntPtr _searchString = UtilCore.GetString(searchString);
            KmxSendSafList(_chatRoomID, _lastMessageID, _searchString, searchType, numberOfMessage, previousNext);
        }

        public void chatroomNameUpdateRequest(string chatRoomID, string chatRoomName)
        {
            IntPtr _chatRoomID = UtilCore.GetString(chatRoomID);
            IntPtr _chatRoomName = UtilCore.GetString(chatRoomName);
            KmxSendChatRoomNameUpdate(_chatRoomID, _chatRoomName);
        }

        /// <summary>
        /// The page size is fixed at 20 and the save flag at 0; every other filter comes from the
        /// caller.
        /// </summary>
        public void saveListRequest(string lastMessageID, string startDate, string endDate, string searchString, int searchType, int read, int importantYn, int messageLevel)
        {
            IntPtr _lastMessageID = UtilCore.GetString(lastMessageID);//그냥 스트링으로만 넘겨줌
            IntPtr _startDate = UtilCore.GetString(startDate);
            IntPtr _endDate = UtilCore.GetString(endDate);
            IntPtr _searchString = UtilCore.GetString(searchString);
            KmxSendSaveList(_lastMessageID, 20, _startDate, _endDate, _searchString, searchType, 0, read, importantYn, messageLevel);
        }

        /// <summary>
        /// The message ID is passed straight through to the core.
        /// </summary>
        public void audioSAFQueryRequest(string smi)
        {
            IntPtr _smi = UtilCore.GetString(smi);//그냥 스트링으로만 넘겨줌
            KmxSendAudioSAFQuery(_smi);
        }

        /// <summary>
        /// A null or empty chat room ID is sent as an empty string.
        /// </summary>
        public void forwardAudioMessageRequest(string forwardServerSmi, string chatRoomId, string recipientList, int chatRoomType)
        {
            IntPtr _forwardServerMessageID = UtilCore.GetString(forwardServerSmi);//들어온거 그대로 다시 보냄
            IntPtr _recipientList = UtilCore.GetString(recipientList);

            if (chatRoomId == null || chatRoomId.Length == 0)
            {
                chatRoomId = "";
            }
            IntPtr _chatRoomID = UtilCore.GetString(chatRoomId);//신설채팅방일 시 빈문자열

            KmxSendForwardAudioMessage(_forwardServerMessageID, _chatRoomID, _recipientList, chatRoomType);
        }

        /// <summary>
        /// The messageStatus letter chosen here selects the branch taken in the
        /// KmxEvent_ChangeMessageStatusResponse case.
        /// </summary>
        public void changeMessageStatusRequest(string smi, string messageStatus, string chatroomId)
        {
            IntPtr _smi = UtilCore.GetString(smi);
            IntPtr _messageStatus = UtilCore.GetString(messageStatus);
            IntPtr _chatroomId = UtilCore.GetString(chatroomId);
            KmxSendChangeMessageStatus(_smi, _messageStatus, _chatroomId);
        }

        /// <summary>
        /// Returns the server's error text from saveMsg, or an empty string when the save reported
        /// "000" or nothing came back.
        /// </summary>
        public string saveMsgRequest(string smi)
        {
            return saveMsg(((FrmMain)mTargetMain)._LoginUserID, smi);
        }

        /// <summary>
        /// The reply, KmxEvent_MessageReadRecipientResponse, goes to the open room if there is one
        /// and otherwise to the cubby.
        /// </summary>
        public void messageReadRecipientRequest(string smi, string ci)
        {
            IntPtr _smi = UtilCore.GetString(smi);
            IntPtr _ci = UtilCore.GetString(ci);//신설채팅방일 시 빈문자열
            KmxSendMessageReadRecipient(_smi, _ci);
        }

        public void messageRecipientRequest(string smi)
        {
            IntPtr _smi = UtilCore.GetString(smi);
            KmxSendMessageRecipient(_smi);
        }

        /// <summary>
        /// Starts recording with delay set to false. The server's KmxEvent_Audio_BeginResponse then
        /// drives addVoice and the sent-message notification.
        /// </summary>
        public void startAudioRecordRequest(string recipients, string messageID, string chatRoomID, int chatRoomType)
        {
            IntPtr _recipients = UtilCore.GetString(recipients);
            IntPtr _messageID = UtilCore.GetString(messageID);
            IntPtr _chatRoomID = UtilCore.GetString(chatRoomID);
            KmxStartAudioRecord(_recipients, _messageID, _chatRoomID, chatRoomType, false);
        }

        public void stopRecordingRequest()
        {
            KmxStopRecording();
        }

        public void audioPlayRequest(string messageID)
        {
            IntPtr _messageID = UtilCore.GetString(messageID);
            KmxAudioPlay(_messageID);
        }

        /// <summary>
        /// The chat room and message IDs are echoed back in the completion callback, which is how
        /// uploadCompleteCallbackUM finds the window.
        /// </summary>
        public void attachFileUploadRequest(string pFileName, string pPath, string chatroomid, string messageid)
        {
            IntPtr _pFileName = UtilCore.GetString(pFileName);
            IntPtr _pPath = UtilCore.GetString(pPath);
            IntPtr _chatroomid = UtilCore.GetString(chatroomid);
            IntPtr _messageid = UtilCore.GetString(messageid);
            KmxAttachFileUpload(_pFileName, _pPath, _chatroomid, _messageid);
        }

        public void cancelUploadRequest()
        {
            KmxCancelUpload();
        }

        /// <summary>
        /// The completion callback reports success together with the same chat room and message
        /// IDs.
        /// </summary>
        public void attachFileDownLoadRequest(string pDownloadURL, string pFullFilePathName, string chatroomid, string messageid)
        {
            IntPtr _pDownloadURL = UtilCore.GetString(pDownloadURL);
            IntPtr _pFullFilePathName = UtilCore.GetString(pFullFilePathName);
            IntPtr _chatroomid = UtilCore.GetString(chatroomid);
            IntPtr _messageid = UtilCore.GetString(messageid);
            KmxAttachFileDownLoad(_pDownloadURL, _pFullFilePathName, _chatroomid, _messageid);
        }

        public void cancelDownloadRequest()
        {
            KmxCancelDownload();
        }

        /// <summary>
        /// Also keeps the requested department, status message and auto-reply on myObjInfo, because
        /// the UserProfileUpdate response handler reads chDeptCd from there.
        /// </summary>
        public void userProfileUpdateRequest(string stateMsg, string departmentCode, int autoReply)
        {
            IntPtr _stateMsg = UtilCore.GetString(stateMsg);
            IntPtr _departmentCode = UtilCore.GetString(departmentCode);
            KmxSendUserProfileUpdate(_stateMsg, _departmentCode, autoReply);
            if (myObjInfo != null)
            {
                myObjInfo.chDeptCd = departmentCode;
                myObjInfo.chStatusMsg = stateMsg;
                myObjInfo.chAutoReply = autoReply;
            }
        }

        public void userProfileRequest(string userID)
        {
            getUserProfile(userID);
        }

        /// <summary>
        /// The local record is updated first with online set to 1, so views read the new status
        /// before the server replies.
        /// </summary>
        public void presenceUpdateRequest(int presenceStatus)
        {
            _organizationManager.setPresenceUpdate(userName, presenceStatus, 1);
            KmxSendPresenceUpdate(presenceStatus); //로컬에 그려주고 이벤트에 따른 변경사항만 서버로 보냄.「사용중 / 다른용무중」 : 점유 상태도 사용 가능으로 지정 
        }

        public void allPresenceRequest()
        {
            KmxSendAllPresence();
        }

        public void exportChatRoomRequest(string chatRoomID)
        {
            IntPtr _chatRoomID = UtilCore.GetString(chatRoomID);
            KmxSendExportChatRoom(_chatRoomID);
        }

        public void participantListRequest(string chatRoomID)
        {
            IntPtr _chatRoomID = UtilCore.GetString(chatRoomID);
            KmxSendParticipantList(_chatRoomID);
        }

        public void sessionListRequest()
        {
            KmxSendSessionList();
        }

        public void sessionListDisconnect(int session)
        {
            KmxSendSessionDisconnect(session);
        }

        public KmxServiceState getConnectionStateRequest()
        {
            return KmxGetConnectionState();
        }

        public void getMaxAudioMsgLenRequest()
        {
            KmxGetMaxAudioMsgLen();
        }

        /// <summary>
        /// Creates and registers a chat list entry for a message whose room is not in the list yet.
        /// time is in Unix seconds, so the yyyyMMddHHmmssfff text always ends in 000. The entry
        /// counts one unread message unless the user sent it. Rooms of type 99 take their name from
        /// the chatName HTTP endpoint, with participant_count 0 and the name-change flag set to 1;
        /// other rooms are named from the recipients' user names.
        /// </summary>
        private ChatRoomData getChatRoomData(MessageInfo msg)
        {
            ChatRoomData chatRoomData = new ChatRoomData();
            long unix_time = msg.time;
            DateTime dtDateTime = DateTimeOffset.FromUnixTimeSeconds(unix_time).LocalDateTime;

            chatRoomData.chatRoom_Id = msg.chatRoomID;
            chatRoomData.chatRoom_type = msg.chatRoomType;
            chatRoomData.last_message_time = dtDateTime.ToString("yyyyMMddHHmmssfff");
            // Fixed command value for text entries; getAudioChatRoomData uses a different one.
            chatRoomData.last_message_command = 4099;
            chatRoomData.last_message_content = msg.text;
            chatRoomData.last_message_type = msg.messageType;
            chatRoomData.participant_count = msg.participantCount;
            chatRoomData.participant_list = msg.to;
            if (mTargetMain != null && msg.from == ((FrmMain)mTargetMain)._LoginUserID)
            {
                chatRoomData.new_message_count = 0;
            }
            else
            {
                chatRoomData.new_message_count = 1;
            }
            if (chatRoomData.chatroomNameChange_YN == 0)
            {
                if (msg.chatRoomType == 99)
                {
                    chatRoomData.chatRoom_Name = getChatRoomName(msg.from, msg.chatRoomID);
                    chatRoomData.participant_count = 0;
                    chatRoomData.chatroomNameChange_YN = 1;
                }
                else
                {
                    chatRoomData.chatRoom_Name = _organizationManager.getUserName(msg.to);
                }
            }
            
            chatRoomData.orgList = _organizationManager.getOrgUserListData(msg.to);
            _chatRoomDataManager.addChatRoomData(chatRoomData);
            return chatRoomData;
        }

        /// <summary>
        /// Builds the entry the same way as getChatRoomData for a voice message, with a fixed voice
        /// label as its content and without the type-99 naming path.
        /// </summary>
        private ChatRoomData getAudioChatRoomData(MessageInfo msg)
        {
            ChatRoomData chatRoomData = new ChatRoomData();
            long unix_time = msg.time;
            DateTime dtDateTime = DateTimeOffset.FromUnixTimeSeconds(unix_time).LocalDateTime;

            chatRoomData.chatRoom_Id = msg.chatRoomID;
            chatRoomData.chatRoom_type = msg.chatRoomType;
            chatRoomData.last_message_time = dtDateTime.ToString("yyyyMMddHHmmssfff");
            chatRoomData.last_message_command = 5093;
            chatRoomData.last_message_content = "음성 메시지";
            chatRoomData.last_message_type = msg.messageType;
            chatRoomData.participant_count = msg.participantCount;
            chatRoomData.participant_list = msg.to;

            if (mTargetMain != null && msg.from == ((FrmMain)mTargetMain)._LoginUserID)
            {
                chatRoomData.new_message_count = 0;
            }
            else
            {
                chatRoomData.new_message_count = 1;
            }

            if (chatRoomData.chatroomNameChange_YN == 0)
            {
                chatRoomData.chatRoom_Name = _organizationManager.getUserName(msg.to);
            }            
            chatRoomData.orgList = _organizationManager.getOrgUserListData(msg.to);
            _chatRoomDataManager.addChatRoomData(chatRoomData);
            return chatRoomData;
        }

        public List<OrganizationData> getOrgUserListData(string userName)
        {
            return _organizationManager.getOrgUserListData(userName);
        }

        public List<OrganizationData> getOrgListByUserId(string userName)
        {
            return _organizationManager.getOrgListByUserId(userName);
        }

        /// <summary>
        /// Asks the server for unread counts. The answer comes back as
        /// KmxEvent_UnReadMessageCountResponse, which overwrites _ccnt and _scnt. Exceptions from
        /// the native call are swallowed here.
        /// </summary>
        public void readMessageCountRequest()
        {
            try
            {
                KmxSendUnReadMessageCount();
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// The one place that recomputes _total and pushes all three counts to the main form; each
        /// change to _ccnt or _scnt is followed by a call here or by an equivalent direct update.
        /// </summary>
        public void newCount()
        {
            this._total = _ccnt + _scnt;
            if (mTargetMain != null)
            {
                ((FrmMain)mTargetMain).newMessage(_total, _ccnt, _scnt);
            }
        }

        public void setMyPresence(int idx)
        {
            if (mTargetMain != null)
            {
                ((FrmMain)mTargetMain).setMyStatus(idx);
            }
        }

        /// <summary>
        /// Completes an incoming voice message using the room and smi saved at Begin, then clears
        /// _beginAudio even when the room's window is no longer open.
        /// </summary>
        public void messageNotiEndAudio(MessageInfo message)//받는 사람 입장
        {
            if (_beginAudio != null)
            {
                if (_ChatRoomTarget.ContainsKey(_beginAudio.message.chatRoomID))
                {
                    message.smi = _beginAudio.message.smi;
                    message.chatRoomID = _beginAudio.message.chatRoomID;
                    ((FrmTalk)_ChatRoomTarget[message.chatRoomID]).notifyMessageEndAudio(message);
                }
                _beginAudio = null;
            }
        }

        /// <summary>
        /// The chat list form is updated only when a begin response has been recorded. mTargetComm
        /// must be registered, because it is cast without a null check.
        /// </summary>
        public void messageAudioDone(MessageInfo message)//보낸 사람 입장
        {
            if (_sendBeginAudio != null)
            {
                if (_ChatRoomTarget.ContainsKey(_sendBeginAudio.message.chatRoomID))
                {
                    message.smi = _sendBeginAudio.message.smi;
                    message.chatRoomID = _sendBeginAudio.message.chatRoomID;
                    message.time = _sendBeginAudio.message.time;
                    ((FrmTalk)_ChatRoomTarget[message.chatRoomID]).notifyMessageAudioDone(message);
                }
                _sendBeginAudio = null;

                ((FrmComm)mTargetComm).updateList(message.chatRoomID, "음성메시지", message.time, true, true, false);
            }
        }

        #region Message notifications

        /// <summary>
        /// checkFocusChatroomnewCount calls this with "0" as the message ID to mark the whole room
        /// read.
        /// </summary>
        public void chatRoomCheckMessageRequest(string chatRoomId, string smi)//채팅방으로 온것들 읽기처리하는것 1.
        {
            IntPtr _chatRoomID = UtilCore.GetString(chatRoomId);
            IntPtr _checkedSmi = UtilCore.GetString(smi);
            KmxSendCheckMessageChatRoom(_chatRoomID, _checkedSmi);
        }

        /// <summary>
        /// Central handling for every incoming or echoed message. It first adjusts the unread
        /// counters, then delivers the message to the view that owns its chatMessage kind, and
        /// finally updates the chat list entry. _chatRoomView records that the room's window is
        /// open, isFocused that the window was in front and the message was marked read, and
        /// isRoomForeground that the chat window was in front when a general chat arrived.
        /// </summary>
        private void messageNoti(MessageInfo message)
        {
            bool isRoomForeground = false;
            bool _chatRoomView = false;
            bool isFocused = false;
            if (_ChatRoomTarget.ContainsKey(message.chatRoomID))//채팅방 오픈 여부
            {
                _chatRoomView = true;
            }
            // Counting applies only to unread messages (readYN 0). Messages the user sent or has
            // already read go straight to delivery.
            if (message.readYN == 0)
            {
                // A general-level message whose room window is open. If that window is the
                // foreground window, the message is read on the spot: readCount drops by one and a
                // read request goes out. For stored (isSaf 1) messages, _ccnt also drops by one,
                // floored at 0.
                if (message.messageLevel == (int)KmxMsgLevel.KmxMsgGeneral && _chatRoomView)
                {
                    //메시지 보이고 이미 보낸 상태.
                    if (((FrmTalk)_ChatRoomTarget[message.chatRoomID]).Handle == GetForegroundWindow())//메시지 처리된 전제하에서 chatroom focus 체크하여 강제 읽기처리
                    {
                        if (message.isSaf == 0)
                        {
                            message.readCount--;
                        }
                        else
                        {
                            message.readCount--;
                            _ccnt--;
                            if (_ccnt < 0)//음수 카운트방지
                            {
                                _ccnt = 0;
                            }

                        }
                        isFocused = true;
                        checkMessageRequest(message.chatRoomID, message.smi, false);
                    }
                    else//채팅창이 켜져있으나 포커스가 없는상태
                    {
                        // Window open but not in front: live general chats raise _ccnt, and live
                        // savebox messages raise _scnt.
                        if (message.chatMessage == message_chat_general && message.isSaf == 0)
                        {
                            _ccnt++;
                        }
                        else if (message.chatMessage == message_chat_savebox)
                        {
                            if (message.isSaf == 0)
                            {
                                _scnt++;
                            }
                        }
                    }
                    if (message.isSaf == 1 && isFocused)
                    {
                        ((FrmComm)mTargetComm).updateList(message.chatRoomID, true);//음성메시지를 제외하면 읽음처리 할 필요가 없음
                    }
                }
                else
                {
                    // Room closed or level not general: general chats raise _ccnt whatever their
                    // isSaf value, while savebox messages raise _scnt only when live. Example: a
                    // live general chat to a closed room takes _ccnt from 2 to 3, and the main
                    // form then shows _ccnt + _scnt.
                    if (message.chatMessage == message_chat_general)
                    {
                        _ccnt++;
                    }
                    else if (message.chatMessage == message_chat_savebox)
                    {
                        if (message.isSaf == 0)
                        {
                            _scnt++;
                        }
                    }
                }
                newCount();
            }
            // toNickName shows the recipients without the sender; for example, to "a,b,c" from "b"
            // gives the names for "a,c".
            if (message.chatMessage == message_chat_savebox)
            {
                if (message.to != null && message.to.Trim().Length != 0)
                {
                    string minus = toMinusSender(message.to, message.from);
                    message.toNickName = _organizationManager.getUserName(minus);
                }
                // A savebox message flagged for direct view with a linked screen is read
                // automatically. A read request is sent, _scnt and readCount drop by one, readYN
                // becomes 1, and the screen-link handler is called. Because readYN is now 1, the
                // final block below takes the already-read path.
                if (message.readYN == 0 && message.directView == 1 && message.linkScreenID != null && message.linkScreenID.Length != 0)
                {
                    checkMessageRequest(message.chatRoomID, message.smi, false);
                    _scnt--;
                    message.readCount--;
                    message.readYN = 1;
                    screenLinkCall(message.from, message.linkScreenID, message.metaData);
                    newCount();
                }
                // message.text is replaced with the display label from getMessage before the cubby
                // sees it, so media messages show a label instead of their raw text.
                if (mTargetCubby != null)
                {
                    message.text = getMessage(message);
                    ((FrmCubby)mTargetCubby).notifyMessage(message);
                }

                // For a live unread savebox message, the main window flashes when it is not in
                // front; a hidden main window is first shown minimized.
                if (message.isSaf == 0 && message.readYN == 0)
                {
                    if (((FrmMain)mTargetMain).Handle != GetForegroundWindow())//tray에 있으면 윈도우가 상단에 있지 않음.
                    {
                        FlashWindow.Start((FrmMain)mTargetMain);
                        if (!((FrmMain)mTargetMain).Visible)
                        {
                            ((FrmMain)mTargetMain).WindowState = FormWindowState.Minimized;
                            ((FrmMain)mTargetMain).Show();
                        }
                    }
                }

            }
            else if (message.chatMessage == message_chat_general)
            {
                // isChatRoom records whether the chat list already has an entry for this room,
                // which decides whether a new entry must be built.
                bool isChatRoom = false;
                foreach (ChatRoomData chatRoomData in _chatRoomDataManager._chatRoomDataList)//채팅방 목록에 존재 여부
                {
                    if (chatRoomData.chatRoom_Id == message.chatRoomID)
                    {
                        isChatRoom = true;
                        break;
                    }
                }
                // Room window open: the message is delivered to it. An unread live message flashes
                // that window unless it is already in front, in which case isRoomForeground
                // records this for the final list update.
                if (_ChatRoomTarget.ContainsKey(message.chatRoomID))//채팅방이 켜져 있을때
                {
                    ((FrmTalk)_ChatRoomTarget[message.chatRoomID]).notifyMessage(message);
                    if (message.isSaf == 0 && message.readYN == 0)
                    {
                        if (((FrmTalk)_ChatRoomTarget[message.chatRoomID]).Handle != GetForegroundWindow())                      //Handle 없으면 채팅방이 열렸으나, 다른프로그램상단에 있는상태를 의미함.채팅방 닫혀있으면 _ChatRoomTarget 에 포함되어 있지 않음.
                        {
                            ((FrmTalk)_ChatRoomTarget[message.chatRoomID]).flashWindowStart(message.chatRoomID);
                        }
                        else
                        {
                            isRoomForeground = true;
                        }
                    }
                    // A room that had a window but no chat list entry gets an entry built from the
                    // message.
                    if (!isChatRoom)
                    {
                        ChatRoomData chatRoomData = getChatRoomData(message);
                        ((FrmComm)mTargetComm).addChatRoomList(chatRoomData);
                    }
                }
                else
                {
                    if (!isChatRoom)//신설 채팅방 일때 버그 때문에 실행
                    {
                        // First message for a room that is not yet in the list: build and add the
                        // entry, draw attention to the main window unless the user sent the
                        // message, and return early so the final updateList below is skipped.
                        ChatRoomData chatRoomData = getChatRoomData(message);
                        ((FrmComm)mTargetComm).addChatRoomList(chatRoomData);
                        if (message.from != ((FrmMain)mTargetMain)._LoginUserID)
                        {
                            if (!((FrmMain)mTargetMain).Visible)
                            {
                                ((FrmMain)mTargetMain).WindowState = FormWindowState.Minimized;
                                ((FrmMain)mTargetMain).Show();
                                FlashWindow.Start((FrmMain)mTargetMain);
                            }
                            FlashWindow.Start((FrmMain)mTargetMain);
                        }
                        return;// 채팅리스트 없는 곳에 채팅방 첫 메시지 도착시 없는 채팅방만 뛰우고 리턴시킴.
                    }
                    if (message.isSaf == 0 && message.readYN == 0)//채팅방이 닫혀있는상태 메시지
                    {
                        // Known room with no window open: an unread live message shows a hidden
                        // main window minimized and flashes it, and flashes it again when it is
                        // not the foreground window.
                        if (!((FrmMain)mTargetMain).Visible)
                        {
                            ((FrmMain)mTargetMain).WindowState = FormWindowState.Minimized;
                            ((FrmMain)mTargetMain).Show();
                            FlashWindow.Start((FrmMain)mTargetMain);
                        }
                        if (((FrmMain)mTargetMain).Handle != GetForegroundWindow())//tray에 있으면 윈도우가 상단에 있지 않음.
                        {
                            FlashWindow.Start((FrmMain)mTargetMain);
                        }
                    }
                }
            }
            else if (message.chatMessage == message_chat_msglist)
            {
                // Message-list messages go to the chat list form with their display label in place
                // of the raw text.
                if (mTargetComm != null)
                {
                    message.text = getMessage(message);
                    ((FrmComm)mTargetComm).notifyMessage(message);
                }
            }

            // Final chat list update. For unread live messages, the last flag is true only when
            // the user sent them. Read or stored messages update the list only when the user sent
            // a live one, passing _chatRoomView in place of isRoomForeground, and then ask an open
            // room window to take focus.
            if (message.isSaf == 0 && message.readYN == 0)
            {
                if (message.from != ((FrmMain)mTargetMain)._LoginUserID)
                {
                    ((FrmComm)mTargetComm).updateList(message.chatRoomID, getMessage(message), message.time, isRoomForeground, isFocused, false);
                }
                else
                {
                    ((FrmComm)mTargetComm).updateList(message.chatRoomID, getMessage(message), message.time, isRoomForeground, isFocused, true);
                }
            }
            else
            {
                if (message.from == ((FrmMain)mTargetMain)._LoginUserID && message.isSaf == 0)//신설채팅방의 경우 리스트 먼저 보이게 처리함.
                {
                    ((FrmComm)mTargetComm).updateList(message.chatRoomID, getMessage(message), message.time, _chatRoomView, isFocused, true);
                }

                if (_ChatRoomTarget.ContainsKey(message.chatRoomID))//채팅방이 열려있을때
                {
                    // BeginInvoke queues Focus on the thread that owns the window and returns
                    // without waiting for it to run.
                    _ChatRoomTarget[message.chatRoomID].BeginInvoke(new Func<bool>(_ChatRoomTarget[message.chatRoomID].Focus));
                }
            }
        }

        /// <summary>
        /// Gives the text used in list views: a fixed label for audio, call, photo, video and file
        /// message types, and the message's own text for anything else.
        /// </summary>
        private string getMessage(MessageInfo message)
        {
            if (message.messageType == MessageInfo.TYPE_AUDIO_MESSAGE)
            {
                return "음성";
            }
            else if (message.messageType == MessageInfo.TYPE_CALL_MESSAGE)
            {
                return "호출";
            }
            else if (message.messageType == MessageInfo.TYPE_PHOTO_MESSAGE)
            {
                return "사진";
            }
            else if (message.messageType == MessageInfo.TYPE_VIDEO_MESSAGE)
            {
                return "동영상";
            }
            else if (message.messageType == MessageInfo.TYPE_FILE)
            {
                return "파일";
            }
            else
            {
                return message.text;
            }
        }

        /// <summary>
        /// When the room's window is in front and its list entry still shows unread messages, marks
        /// the whole room read with a room-level check using "0". The loop checks every entry with
        /// that ID instead of stopping at the first.
        /// </summary>
        private void checkFocusChatroomnewCount(string chatRoomID)
        {
            if (_ChatRoomTarget.ContainsKey(chatRoomID) && ((FrmTalk)_ChatRoomTarget[chatRoomID]).Handle == GetForegroundWindow())
            {
                foreach (ChatRoomData chatRoomData in _chatRoomDataManager._chatRoomDataList)
                {
                    if (chatRoomData.chatRoom_Id == chatRoomID)
                    {
                        if (chatRoomData.new_message_count > 0) chatRoomCheckMessageRequest(chatRoomID, "0");
                    }
                }
            }
        }

        /// <summary>
        /// Handles a single read notice. When the notice targets the logged-in user, the chat list
        /// entry is refreshed and one unread message is removed from the matching counter. The open
        /// window then marks cmi read with the ur value, and a focused room that is still unread is
        /// marked read in full.
        /// </summary>
        private void checkMove(string chatRoomID, string cmi, string to, int ur)//채팅 읽음 처리 결과
        {
            bool isChatRoom = false;
            foreach (ChatRoomData chatRoomData in _chatRoomDataManager._chatRoomDataList)
            {
                if (chatRoomData.chatRoom_Id == chatRoomID)
                {
                    if (_ChatRoomTarget.ContainsKey(chatRoomData.chatRoom_Id))
                    {
                        isChatRoom = true;
                    }
                    if (((FrmMain)mTargetMain)._LoginUserID == to)
                    {
                        ((FrmComm)mTargetComm).updateList(chatRoomData.chatRoom_Id, true);
                        // Rooms whose ID begins with "ifm" are counted against the savebox (_scnt)
                        // and all others against chat (_ccnt); both are floored at 0. The ID must
                        // have at least three characters, otherwise Substring throws and uMThread
                        // logs the event as failed.
                        if (chatRoomID.Substring(0, 3).Equals("ifm"))
                        {
                            _scnt--;
                            if (_scnt < 0)
                            {
                                _scnt = 0;
                            }
                        }
                        else
                        {
                            _ccnt--;
                            if (_ccnt < 0)
                            {
                                _ccnt = 0;
                            }
                        }
                        _total = _ccnt + _scnt;
                        ((FrmMain)mTargetMain).newMessage(_total, _ccnt, _scnt);
                    }
                    break;
                }
            }
            // isChatRoom is set only when the room is both in the chat list and open in a window.
            if (isChatRoom)//채팅방 켜져있는상태 처리
            {
                ((FrmTalk)_ChatRoomTarget[chatRoomID]).checkMessage(cmi, ur);
            }
            checkFocusChatroomnewCount(chatRoomID);
        }

        /// <summary>
        /// Handles a batch read notice for one room. When the notice is for the user, the chat list
        /// form resets the room's unread count and resorts the list. Each checked message ID and
        /// its ur value is then applied to the open window. The server count is re-queried if the
        /// main and list forms disagree, and a focused room that is still unread is marked read.
        /// </summary>
        private void checkChatroomMove(MsgS2CNotifyChatroomCheckedMessage msg)//일괄채팅 읽음처리
        {
            bool isChatRoom = false;
            string chatRoomID = msg.ci;
            if (((FrmMain)mTargetMain)._LoginUserID == msg.to)
            {
                ((FrmComm)mTargetComm).getresetUnreadCnt(chatRoomID);
                ((FrmComm)mTargetComm).reSortCommList(chatRoomID);
                // _ccnt is taken from the chat list form rather than decremented, so it matches
                // what the list shows after the reset.
                _ccnt = ((FrmComm)mTargetComm).getnewMessageCount();
                if (_ccnt < 0)
                {
                    _ccnt = 0;
                }
                _total = _ccnt + _scnt;
                newCount();
            }
            foreach (ChatRoomData chatRoomData in _chatRoomDataManager._chatRoomDataList)
            {
                if (chatRoomData.chatRoom_Id == msg.ci)
                {
                    if (_ChatRoomTarget.ContainsKey(chatRoomData.chatRoom_Id))
                    {
                        isChatRoom = true;
                        break;
                    }
                }
            }
            if (isChatRoom)//채팅방 켜져있는상태 처리
            {
                foreach (CheckMessageData messageData in msg._checkMessageDataList)
                {
                    ((FrmTalk)_ChatRoomTarget[chatRoomID]).checkMessage(messageData.mi, messageData.ur);
                }
            }
            if (((FrmMain)mTargetMain).getCommMsgCount() != ((FrmComm)mTargetComm).getnewMessageCount())
            {
                readMessageCountRequest();
            }
            checkFocusChatroomnewCount(chatRoomID);
        }

        /// <summary>
        /// Applies one user's presence change everywhere it is shown. When that user is the
        /// logged-in user, isUser makes every chat room with at least one participant refresh;
        /// otherwise only rooms that contain the user refresh. The organization and my-list forms
        /// get a one-item list with the new values, and every form call goes through Invoke so it
        /// runs on that form's thread.
        /// </summary>
        private void notifyPresenceUpdate(string username, int ps, int ol)
        {
            _organizationManager.setPresenceUpdate(username, ps, ol);

            bool isUser = false;
            if (mTargetMain != null && ((FrmMain)mTargetMain)._LoginUserID == username)
            {
                setMyPresence(ps);
                isUser = true;
            }
            foreach (ChatRoomData chatRoomData in _chatRoomDataManager._chatRoomDataList)
            {
                // Only one refresh is made per room, because the break ends the inner loop. The
                // stored presence and online fields change only on the record whose name matches.
                foreach (OrganizationData data in chatRoomData.orgList)
                {
                    if (data.userName == username || isUser)//실시간 받은 username, 내 상태는 열린 모든 대화방에
                    {
                        if (data.userName == username)
                        {
                            data.presence = ps;
                            data.online = ol;
                        }
                        if (_ChatRoomTarget.ContainsKey(chatRoomData.chatRoom_Id))
                        {
                            ((FrmTalk)_ChatRoomTarget[chatRoomData.chatRoom_Id]).Invoke(((FrmTalk)_ChatRoomTarget[chatRoomData.chatRoom_Id]).updateUser, username, ps, ol);
                        }
                        break;
                    }
                }
            }
            List<MyListData> changed = new List<MyListData> { new MyListData { userName = username, presence = ps, online = ol } };
            if (mTargetOrganic != null)
            {
                ((FrmOrganic)mTargetOrganic).Invoke(((FrmOrganic)mTargetOrganic).updateUserList, changed);
            }
            if (mTargetMyList != null)
            {
                ((FrmMylist)mTargetMyList).Invoke(((FrmMylist)mTargetMyList).updateUserList, changed);
            }
        }

        /// <summary>
        /// Runs on the thread started in the NotifyBatchPresenceUpdate case. Every entry is first
        /// applied to the organization manager; then each open chat window and the organization and
        /// my-list forms receive the whole list through Invoke. ToArray takes a snapshot of the
        /// chat room list, so changes made on other threads during the loop do not break the
        /// enumeration. Any exception from the form updates is logged.
        /// </summary>
        private void notifyBatchPresenceUpdate(MsgS2CBatchNotifyPresenceUpdate msg)
        {
            if (msg.psList != null)
            {
                foreach (MyListData data in msg.psList)
                {
                    _organizationManager.setPresenceUpdate(data.userName, data.presence, data.online);
                }
                try
                {
                    foreach (ChatRoomData chatRoomData in _chatRoomDataManager._chatRoomDataList.ToArray())
                    {
                        if (_ChatRoomTarget.ContainsKey(chatRoomData.chatRoom_Id))
                        {
                            ((FrmTalk)_ChatRoomTarget[chatRoomData.chatRoom_Id]).Invoke(((FrmTalk)_ChatRoomTarget[chatRoomData.chatRoom_Id]).updateUserList, msg.psList);
                        }
                    }
                    if (mTargetOrganic != null)
                    {
                        ((FrmOrganic)mTargetOrganic).Invoke(((FrmOrganic)mTargetOrganic).updateUserList, msg.psList);
                    }
                    if (mTargetMyList != null)
                    {
                        ((FrmMylist)mTargetMyList).Invoke(((FrmMylist)mTargetMyList).updateUserList, msg.psList);
                    }
                }
                catch (Exception e)
                {
                    LogWriter.LogWrite("Error e= " + e);
                }
            }
        }

        #endregion
        /// <summary>
        /// Returns the tick count, in milliseconds since system start, of the last keyboard or
        /// mouse input. A failure of the Win32 call is raised as an exception whose message is the
        /// GetLastError code.
        /// </summary>
        public static long GetLastInputTime()
        {
            //SYSTEM Start == TICK
            LASTINPUTINFO lastuserActivity = new LASTINPUTINFO();

            // GetLastInputInfo requires cbSize to hold the structure size before the call.
            lastuserActivity.cbSize = (uint)Marshal.SizeOf(lastuserActivity);

            if (!GetLastInputInfo(ref lastuserActivity))
            {
                throw new Exception(GetLastError().ToString());
            }
            return lastuserActivity.dwTime;
        }
        /// <summary>
        /// The layout must match the Win32 structure: a 32-bit size field followed by a 32-bit tick
        /// count.
        /// </summary>
        internal struct LASTINPUTINFO
        {
            public uint cbSize;
            public uint dwTime;
        }
        /// <summary>
        /// When false, checkPcIdle does nothing, so presence is never switched to away
        /// automatically.
        /// </summary>
        public bool awayCheck = true;
        /// <summary>
        /// Idle limit in seconds, 300 by default. setLimitTime multiplies the AWAYTIME minutes by
        /// 60; for example, "10" becomes 600.
        /// </summary>
        public int limitIdleTime = 300;
        /// <summary>
        /// A WinForms timer, so Tick runs on the thread whose message loop owns it and can touch
        /// forms directly.
        /// </summary>
        System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();

        /// <summary>
        /// Reads the AWAYTIME setting in minutes; a blank value keeps the current limit. Any
        /// exception while reading or parsing, such as non-numeric text, deletes the executable's
        /// .config file and leaves limitIdleTime unchanged.
        /// </summary>
        private void setLimitTime()
        {
            try
            {
                string time = UtilConfig.GetSetting(Application.ExecutablePath, "AWAYTIME");

                if (!time.Trim().Equals(""))
                {
                    limitIdleTime = int.Parse(time) * 60;
                }
            }
            catch (Exception ex)
            {
                FileInfo file = new FileInfo(Application.ExecutablePath + ".config");
                if (file.Exists)
                {
                    file.Delete();
                }
            }
        }

        /// <summary>
        /// Set by login and read when the group list arrives, to decide whether that list completes
        /// the login sequence.
        /// </summary>
        public bool isLogin = false;
        /// <summary>
        /// Runs every second. Idle time is the current tick count minus the last input tick, in
        /// seconds. Example: 301000 ms since the last input gives 301, which exceeds the default
        /// 300, so a user whose _Presence is 1 and who is not already marked away is switched to 8.
        /// Input that arrives while _away is set restores the main form's _Presence on screen and
        /// sends presence 1 to the server.
        /// </summary>
        private void checkPcIdle(Object sender, EventArgs e)
        {
            if (awayCheck)
            {
                int presence = 8;//away
                if (((uint)Environment.TickCount - GetLastInputTime()) / 1000 > limitIdleTime)
                {
                    if ((FrmMain)mTargetMain != null && ((FrmMain)mTargetMain)._Presence == 1 && !((FrmMain)mTargetMain)._away)
                    {
                        setMyPresence(presence);
                        presenceUpdateRequest(presence);
                    }
                }
                else
                {
                    if ((FrmMain)mTargetMain != null && ((FrmMain)mTargetMain)._away)
                    {
                        setMyPresence(((FrmMain)mTargetMain)._Presence);
                        presenceUpdateRequest(1);
                    }
                }
            }
        }

        /// <summary>
        /// Fetches a profile over HTTP instead of through the native core. It fills in online and
        /// presence from the local organization record and shows the result in myObjInfo for the
        /// logged-in user or objInfo for anyone else, raising the window with the TopMost toggle.
        /// An empty response is ignored.
        /// </summary>
        private void getUserProfile(string userName)
        {
            string url = UtilCore.getServerUrl() + "/channel/msg/profile?unm=" + userName;
            string response = "";

            UtilHttpSendFile httpRequest = new UtilHttpSendFile();
            response = httpRequest.getSafList(url);
            if (response == null || response.Length == 0)
            {
            }
            else
            {
                MsgS2CUserProfile userProfile = new MsgS2CUserProfile(response);
                if (userProfile.process())
                {
                    OrganizationData organizationData = getOrgUserData(userProfile.data.userName);
                    userProfile.data.online = organizationData.online;
                    userProfile.data.presence = organizationData.presence;
                    if (mTargetMain != null && ((FrmMain)mTargetMain)._LoginUserID == userProfile.data.userName)
                    {
                        if (myObjInfo != null)
                        {
                            myObjInfo.setUserInfo(userProfile.data);
                            myObjInfo.Refresh();
                            myObjInfo.TopMost = true;
                            myObjInfo.TopMost = false;
                        }
                    }
                    else
                    {
                        if (objInfo != null)
                        {
                            objInfo.setUserInfo(userProfile.data);
                            objInfo.Refresh();
                            objInfo.TopMost = true;
                            objInfo.TopMost = false;
                        }
                    }                    
                }
            }
        }

        /// <summary>
        /// HTTP counterpart of the ChatRoomListResponse case. It does the same focus save and
        /// restore around the rebuild, but refreshes the list form only when process returns true.
        /// </summary>
        private void getChatRoomList(string userName)
        {
            string url = UtilCore.getServerUrl() + "/channel/msg/chatList?unm=" + userName;
            string response = "";

            UtilHttpSendFile httpRequest = new UtilHttpSendFile();
            response = httpRequest.getSafList(url);
            if (response == null || response.Length == 0)
            {
            }
            else
            {
                string _RoomId = null;
                foreach (KeyValuePair<string, Form> pair in _ChatRoomTarget)
                {
                    if (((FrmTalk)pair.Value).txInput.Focused)
                    {
                        _RoomId = ((FrmTalk)pair.Value)._RoomID;
                    }
                }
                MsgS2CChatRoomList chatRoomList = new MsgS2CChatRoomList(response, userName, _organizationManager, _chatRoomDataManager);
                if (chatRoomList.process())
                {
                    if (mTargetComm != null)
                    {
                        ((FrmComm)mTargetComm).resultChatRoomList(_chatRoomDataManager.getChatRoomDataList());
                    }

                    if (_RoomId != null)
                    {
                        if (_ChatRoomTarget.ContainsKey(_RoomId))
                        {
                            ((FrmTalk)_ChatRoomTarget[_RoomId]).setFocusTxinput();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns "-" when the response is empty or its result field is not "OK".
        /// </summary>
        private string getChatRoomName(string userName, string chatroomId)
        {
            string url = UtilCore.getServerUrl() + "/channel/msg/chatName?unm=" + userName + "&cri=" + chatroomId;
            string response = "";
            string result = "";
            string chatroomname = "-";

            UtilHttpSendFile httpRequest = new UtilHttpSendFile();
            response = httpRequest.getSafList(url);
            if (response == null || response.Length == 0)
            {
            }
            else
            {
                JObject json = JObject.Parse(response);
                result = json["result"].ToString();

                if (result == "OK")
                {
                    chatroomname = json["chatRoomName"].ToString();
                }
            }
            return chatroomname;
        }


        /// <summary>
        /// Returns the server's msg text when code is not "000". An empty response, like a
        /// successful one, returns an empty string.
        /// </summary>
        private string saveMsg(string userName, string smi)
        {
            string url = UtilCore.getServerUrl() + "/channel/msg/saveMsg?unm=" + userName + "&smi=" + smi;
            string response = "";
            string result = "300";
            string resultMessage = "";
            UtilHttpSendFile httpRequest = new UtilHttpSendFile();
            response = httpRequest.getSafList(url);

            if (response == null || response.Length == 0)
            {
            }
            else
            {
                JObject json = JObject.Parse(response);
                result = json["code"].ToString();

                if (result != "000")
                {
                    resultMessage = json["msg"].ToString();
                }
            }
            return resultMessage;
        }
        /// <summary>
        /// Joins the users array into one comma-separated string; for example, ["a","b"] becomes
        /// "a,b". Returns an empty string when nothing came back or result is not "OK".
        /// </summary>
        private string getChatRoomParticipantList(string userName, string chatroomId)
        {
            string url = UtilCore.getServerUrl() + "/channel/msg/chatParticipantList?unm=" + userName + "&cri=" + chatroomId;
            string response = "";
            string result = "";
            string users = "";

            UtilHttpSendFile httpRequest = new UtilHttpSendFile();
            response = httpRequest.getSafList(url);
            if (response == null || response.Length == 0)
            {
            }
            else
            {
                JObject json = JObject.Parse(response);
                result = json["result"].ToString();
                if (result == "OK")
                {
                    JArray array = JArray.Parse(json["users"].ToString());
                    users = string.Join(",", array);
                }
            }
            return users;
        }
        /// <summary>
        /// Removes every exact match of sender from the comma list while keeping the order.
        /// Example: "a,b,c" without "b" gives "a,c"; a list made only of the sender gives an empty
        /// string.
        /// </summary>
        private string toMinusSender(string tos, string sender)
        {
            string[] toSplit = tos.Split(',');
            string result = "";
            for (int j = 0; j < toSplit.Length; j++)
            {
                if (toSplit[j] != sender)
                {
                    if (result == "")
                    {
                        result = toSplit[j];
                    }
                    else
                    {
                        result = result + "," + toSplit[j];
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Body of the organization thread and the middle of the login chain. After the
        /// organization list is loaded, it requests the group list through the native core (whose
        /// reply completes login), fetches group users over HTTP with group ID 0, and asks for the
        /// unread counts.
        /// </summary>
        private void makeSendOrganization()
        {
            string url = UtilCore.getServerUrl() + "/channel/ifm/orgList?ud=" + organizationUpdateDate;
            int orgUserCount = _organizationManager.getOrgUserCount();
            // With fewer than 10000 users cached, the update date is dropped and the full list is
            // requested. For example, 0 cached users on a first login always fetches everything,
            // while 12000 cached users sends organizationUpdateDate for an incremental list.
            if (orgUserCount < 10000)
            {
                url = UtilCore.getServerUrl() + "/channel/ifm/orgList?ud=";
            }

            string response = "";

            UtilHttpSendFile httpRequest = new UtilHttpSendFile();
            response = httpRequest.getSafList(url);
            if (response == null || response.Length == 0)
            {
            }
            else
            {
                MsgS2COrganizationList orgList = new MsgS2COrganizationList(response, _organizationManager);
                orgList.process();
                if (mTargetOrganic != null)
                {
                    ((FrmOrganic)mTargetOrganic).initOrgData();
                }
            }

            // _myListManager needs the user name before the group list and group user list
            // responses are parsed.
            _myListManager.userName = userName;
            groupListRequest(_myListManager.getGroupLastDate());
            getGroupUserList(userName, 0, _myListManager.getUserLastDate());
            readMessageCountRequest();
        }

        /// <summary>
        /// HTTPS variant of the group list request, which parses with processHttp instead of
        /// process.
        /// </summary>
        private void getGroupList(string userName, string updateDate)
        {
            string url = UtilCore.getServerUrl() + "/channel/msg/groupList?unm=" + userName + "&ud=" + updateDate;
            string response = "";

            UtilHttpSendFile httpRequest = new UtilHttpSendFile();
            response = httpRequest.getHttpsGet(url);
            if (response == null || response.Length == 0)
            {
            }
            else
            {
                MsgS2CGroupList groupList = new MsgS2CGroupList(response, _myListManager);
                groupList.processHttp();
            }
        }

        /// <summary>
        /// makeSendOrganization passes group ID 0 here. The response is parsed into _myListManager
        /// with processHttp, and an empty response is ignored.
        /// </summary>
        private void getGroupUserList(string userName, long groupId, string updateDate)
        {
            string url = UtilCore.getServerUrl() + "/channel/msg/groupUserList?unm=" + userName + "&ud=" + updateDate + "&gid=" + groupId;
            string response = "";

            UtilHttpSendFile httpRequest = new UtilHttpSendFile();
            response = httpRequest.getHttpsGet(url);
            if (response == null || response.Length == 0)
            {
            }
            else
            {
                MsgS2CGroupUserList groupUserList = new MsgS2CGroupUserList(response, _myListManager);
                groupUserList.processHttp();
            }
        }
    }
}
