/*
 * Holds one chat message as plain settable properties: sender, recipient, text, room, type codes,
 * read state, timestamp, attachment details and link targets. It also declares integer type
 * constants. copy builds an independent duplicate by assigning every instance property one by one.
 */
using System;
using System.Linq;

namespace GALSATOR.ET.UM.UM001.Data
{
    public class MessageInfo
    {
    // 타입
    // 1 : text
    // 8 : 사진
    // 16 : 동영상
    // 32 : 초대/퇴장
    // 64 : 파일
    public static int TYPE_ONLY_TEXT = 1;
    /// <summary>
    /// These are static fields rather than const, so they cannot serve as switch case labels;
    /// compare them with if instead.
    /// </summary>
    public static int TYPE_PHOTO_MESSAGE = 8;
    public static int TYPE_VIDEO_MESSAGE = 16;
    public static int TYPE_INVITE_LEAVE_MESSAGE = 32;
    public static int TYPE_FILE = 64;
    public static int TYPE_CALL_MESSAGE = 777;

    public static int TYPE_AUDIO_MESSAGE = 100;

    /// <summary>
    /// This and the other properties are auto-properties with no validation; any value, including
    /// null, is stored as given.
    /// </summary>
    public String messageID { get; set; }
	public String from { get; set; }
	public String to { get; set; }
	public String text { get; set; }
    public String chatRoomID { get; set; }
    public int chatRoomType { get; set; }
    public String transType { get; set; }
    public int contentsType { get; set; }
    public int isSaf { get; set; }
    public int messageLevel { get; set; }
    public String nickName { get; set; }
    public String toNickName { get; set; }
    public int chatMessage { get; set; }
    public int important_yn { get; set; }
    public int duration { get; set; }
    public int messageType { get; set; }
    public String smi { get; set; }
    public int participantCount { get; set; }
    public int readYN { get; set; }
    public int readCount { get; set; }
    public int isSave { get; set; }   // 저장 여부 1=저장
    public long time { get; set; }

    public string attachmentLink { get; set; }
    public string attachmentType { get; set; }
    public string attachmentName { get; set; }
    public int attachmentSize { get; set; }
    public int directView { get; set; }

    public string hyperText { get; set; }
    public string metaData { get; set; }
    public string linkScreenID { get; set; }
    public string linkAndroidID { get; set; }
    public string linkIosID { get; set; }

    public int previousNext { get; set; }

    /// <summary>
    /// Returns a new MessageInfo with all 33 instance properties assigned from this one. They are
    /// strings or value types, and strings are immutable, so later changes to either object never
    /// reach the other. A property added to the class stays at its default in copies unless it is
    /// also assigned here.
    /// </summary>
    public MessageInfo copy()
    {
        MessageInfo newMsg = new MessageInfo();

        newMsg.messageID = this.messageID;
        newMsg.from = this.from;
        newMsg.to = this.to;
        newMsg.text = this.text;
        newMsg.chatRoomID = this.chatRoomID;
        newMsg.chatRoomType = this.chatRoomType;
        newMsg.transType = this.transType;
        newMsg.contentsType = this.contentsType;
        newMsg.isSaf = this.isSaf;
        newMsg.messageLevel = this.messageLevel;
        newMsg.nickName = this.nickName;
        newMsg.toNickName = this.toNickName;
        newMsg.chatMessage = this.chatMessage;
        // important_yn and messageType are read without this., which still refers to the same
        // properties.
        newMsg.important_yn = important_yn;
        newMsg.duration = this.duration;
        newMsg.messageType = messageType;
        newMsg.smi = this.smi;
        newMsg.participantCount = this.participantCount;
        newMsg.readYN = this.readYN;
        newMsg.readCount = this.readCount;
        newMsg.isSave = this.isSave;
        newMsg.time = this.time;
        newMsg.attachmentLink = this.attachmentLink;
        newMsg.attachmentType = this.attachmentType;
        newMsg.attachmentName = this.attachmentName;
        newMsg.attachmentSize = this.attachmentSize;
        newMsg.directView = this.directView;
        newMsg.hyperText = this.hyperText;
        newMsg.metaData = this.metaData;
        newMsg.linkScreenID = this.linkScreenID;
        newMsg.linkAndroidID = this.linkAndroidID;
        newMsg.linkIosID = this.linkIosID;
        newMsg.previousNext = this.previousNext;

        return newMsg;
    }
}
}
