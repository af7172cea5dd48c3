using System.Windows.Forms;
using System.Drawing;

namespace GALSATOR.ET.UM.UM001
{
    /// <summary>
    /// 조직도 트리뷰 노드
    /// </summary>
    public class TreeNodeOrganic : TreeNode
    {
        /// <summary>
        /// 노드의 이미지
        /// </summary>
        private Image _imgPhoto;

        /// <summary>
        /// 유저데이터
        /// </summary>
        public Data.OrganizationData data;

        /// <summary>
        /// 노드의 상태
        /// </summary>
        private int _status;

        /// <summary>
        /// 노드 타입
        /// 1 : 사용자 노드
        /// 그 외 : 그룹 노드
        /// </summary>
        private int _nodeType;

        public string text;

        /// <summary>
        /// 부모 노드
        /// </summary>
        public TreeNodeOrganic _Parent = null;

        /// <summary>
        /// Left null, it is replaced by a default picture on the first draw.
        /// </summary>
        public Image imgPhoto
        {
            get { return _imgPhoto; }
            set { _imgPhoto = value; }
        }
        /// <summary>
        /// Used as the index into UtilConst.StatusImage when the row is drawn, so it must be a
        /// value that table holds.
        /// </summary>
        public int status
        {
            get { return _status; }
            set { _status = value; }
        }
        /// <summary>
        /// OnDrawNode checks only for 1: user rows get a 60-pixel layout with photo and status, and
        /// every other value gets a 30-pixel group row.
        /// </summary>
        public int nodeType
        {
            get { return _nodeType; }
            set { _nodeType = value; }
        }

        public long startPos;
        public int objHeight;
        public int level;

        public int drawSX;
        public int drawSY;
        public int drawEX;
        public int drawEY;


        public long key;


        public bool isExpanded = false, isLastNode = false;
        public bool isDraw = true;
        public bool isContents = false;
        public bool isLastDraw = false;

        /// <summary>
        /// 생성자
        /// </summary>
        public TreeNodeOrganic() : base()
        {

        }
    }
}
