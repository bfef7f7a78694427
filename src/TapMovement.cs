using DG.Tweening;
using UnityEngine;

public class TapMovement : MonoBehaviour {
    // Start is called before the first frame update
    void Start (){
        // Loops forever. The vertical part scales with screen height, e.g. 1080 px gives 8.1.
        GetComponent<Transform>().DOPunchPosition(new Vector3(0, Screen.height * 0.0075f, 1 ), 0.5f,10, 1F, false).SetLoops(-1, LoopType.Yoyo);
    }

    // Update is called once per frame
    void Update () {

    }
}
