using UnityEngine;

/// <summary>
/// Turns the touches on the combat screen into swipes and taps. In a fight a swipe is a slash
/// (high when it goes up, low when it goes down, center when it runs across) and a tap a block;
/// out of a fight a swipe moves to the room on that side.
/// </summary>
public class UIdetector : MonoBehaviour
{
    // A touch that moves less than this many pixels is a tap.
    public float MinSwipe = 50f;

    bool EnableInput = true;
    bool EnableTouch = true;
    Vector2 StartPosition;

    void Update()
    {
        if (!EnableInput || Input.touchCount == 0)
        {
            return;
        }
        Touch touch = Input.GetTouch(0);
        if (touch.phase == TouchPhase.Began)
        {
            StartPosition = touch.position;
        }
        else if (touch.phase == TouchPhase.Ended)
        {
            if ((touch.position - StartPosition).magnitude >= MinSwipe)
            {
                Swipe(StartPosition, touch.position);
            }
            else if (EnableTouch)
            {
                Tap();
            }
        }
    }

    void Swipe(Vector2 from, Vector2 to)
    {
        Vector2 stroke = to - from;
        float angle = Mathf.Atan2(stroke.y, stroke.x) * Mathf.Rad2Deg;
        if (CombatGameController.instance.getIsinBattle())
        {
            CombatGameController.instance.AngleAttack = angle;
            CombatGameController.instance.PosAttack = from;
            int height = 1;
            if (Mathf.Abs(stroke.y) > Mathf.Abs(stroke.x) * 0.5f)
            {
                height = stroke.y > 0 ? 0 : 2;
            }
            Player player = CombatGameController.instance._player.GetComponent<Player>();
            if (player.Stats._CanCombo)
            {
                CombatGameController.instance.CSystem.ComboAttack(height);
            }
            else
            {
                player.setAttack(height);
                CombatGameController.instance.Attack();
            }
        }
        else
        {
            DungeonCamDirEnum direction;
            if (Mathf.Abs(stroke.x) >= Mathf.Abs(stroke.y))
            {
                direction = stroke.x > 0 ? DungeonCamDirEnum.RIGHT : DungeonCamDirEnum.LEFT;
            }
            else
            {
                direction = stroke.y > 0 ? DungeonCamDirEnum.TOP : DungeonCamDirEnum.BOTTOM;
            }
            CombatGameController.instance.DCamera.SetInput(direction);
        }
    }

    void Tap()
    {
        if (CombatGameController.instance.getIsinBattle())
        {
            CombatGameController.instance._player.GetComponent<Player>().StartBlock();
        }
    }

    public void EnableInputFunction(bool enable)
    {
        EnableInput = enable;
    }

    public void SetTrueEnableTouch()
    {
        EnableTouch = true;
    }

    public void SetFalseEnableTouch()
    {
        EnableTouch = false;
    }
}
