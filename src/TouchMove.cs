using UnityEngine.UI;

//可点击的控件
public class TouchMove : Button {
}
