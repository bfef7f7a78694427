/*
 * Moves between dungeon rooms by sliding every room rather than the camera. A direction request
 * looks up the neighbouring room, records the offset between it and the current room, and switches
 * to the MOVING state. FixedUpdate then shifts every room in the current dungeon by a fifth of
 * that offset on each of five ticks, so the target room ends where the current room was, and
 * returns to STOP on the next tick. Init places the camera over the starting room once. Requests
 * are gated by CanInput, which is toggled from outside, and by CanSpam, which a one-second Invoke
 * restores after each accepted request.
 */
using UnityEngine;

public class DungeonCamera : MonoBehaviour
{
    /// <summary>
    /// Only MOVING has an effect: it makes FixedUpdate run the room slide until CheckMovements sets
    /// the state back to STOP.
    /// </summary>
    public DungeonCamStateEnum currentState;
    private Vector3 nextRoomPos;
    private Vector3 oldPosition;
    private float currentAlpha;
    private float speed = 0.05f;
    /// <summary>
    /// Full x and y offset the rooms must travel for the current move; MoveAllObjects sets it and
    /// CheckMovements spends it in five equal parts.
    /// </summary>
    private float Xtotal;
    private float YTotal;
    /// <summary>
    /// Number of slide steps already applied in the current move, from 0 to 5; it is reset to 0
    /// when the move finishes.
    /// </summary>
    private int contador = 0;
    /// <summary>
    /// Cleared by DeactiveInput and set again by SetInput(); SetInput(direction) ignores requests
    /// while it is false.
    /// </summary>
    private bool CanInput = true;
    /// <summary>
    /// Cleared for one second after each accepted request, so requests arriving in that window are
    /// dropped.
    /// </summary>
    public bool CanSpam = true;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        switch(currentState){
            case DungeonCamStateEnum.STOP:
                break;
            case DungeonCamStateEnum.MOVING:
                break;
        }
    }

    private void FixedUpdate(){
        switch(currentState){
            
            // Stepping in FixedUpdate ties the slide to the fixed timestep, so a move always takes
            // six fixed ticks whatever the frame rate: five shifts and one tick to stop.
            case DungeonCamStateEnum.MOVING:
               CheckMovements();
               break;
        } 
    }


    private void Move(){
        Vector3 linearPoint = oldPosition + currentAlpha * (nextRoomPos - oldPosition);
        transform.position = new Vector3(linearPoint.x, linearPoint.y, linearPoint.z);
        currentAlpha += speed;
        if(currentAlpha >= 1.0f){
            this.transform.position = nextRoomPos;
            currentState = DungeonCamStateEnum.STOP;
            currentAlpha = 0.0f;
        }
    }

    private void CheckMovements(){
        // When the counter reaches 5, all five shifts have already been applied, so this tick only
        // ends the move. The check has to come before the shift, or a sixth shift would overshoot
        // the target.
        if(contador == 5){
            currentState = DungeonCamStateEnum.STOP;
            contador = 0;
        }else{
            // For a target room 10 units to the right, Xtotal is -10, so each of the five ticks
            // shifts the rooms by -2 and moves the target 10 units left in total.
            float newX = Xtotal/5;
            float newY = YTotal/5;
            MovingObjects(newX,newY);
            contador++;
        }
        
    }

    /// <summary>
    /// Starts a slide. contador is left as it is, so the slide starts from wherever the counter
    /// stands, which is 0 after a finished move.
    /// </summary>
    private void MoveAllObjects(float x,float y){
        Xtotal = x;
        YTotal = y;
        currentState = DungeonCamStateEnum.MOVING;
    }

     private void MovingObjects(float x,float y){
       
        // The offset is added to localPosition, which matches the local positions GoToNextRoom
        // computed it from; z is kept unchanged.
        for(int i=0;i< DungeonController.instance.currentDungeon.roomList.Length; i++){
            DungeonController.instance.currentDungeon.roomList[i].transform.localPosition = new Vector3(DungeonController.instance.currentDungeon.roomList[i].transform.localPosition.x + x, DungeonController.instance.currentDungeon.roomList[i].transform.localPosition.y + y, DungeonController.instance.currentDungeon.roomList[i].transform.localPosition.z);
        }
    }

    /// <summary>
    /// Aligns the camera's x and y with the current room's world position and keeps the camera's
    /// own z. Later moves slide the rooms instead of the camera, so the camera stays here.
    /// </summary>
    public void Init(){
        int initRoom = DungeonController.instance.currentDungeon.currentRoomId;
        Vector3 initPos = DungeonController.instance.currentDungeon.roomList[initRoom].transform.position;
        this.transform.position = new Vector3(initPos.x,initPos.y,this.transform.position.z);

    }

    private void GoToNextRoom(DungeonCamDirEnum dir){      
        // The adjacency array is read as left, top, right, bottom at indices 0 to 3, where -1
        // means there is no room on that side. A side with no room changes nothing except the
        // sprite update at the end.
        int[] newPosition = DungeonController.instance.GetAdjecentsIdRooms(DungeonController.instance.currentDungeon.currentRoomId);
        switch (dir){
            case DungeonCamDirEnum.LEFT:
                if(newPosition[0] > -1){
             
                    // NextRoom receives the current id before the lines below overwrite it,
                    // together with the target room's Assets and Clean values.
                    DungeonController.instance.DCC.NextRoom(DungeonController.instance.currentDungeon.roomList[newPosition[0]].Assets, DungeonController.instance.currentDungeon.currentRoomId, DungeonController.instance.currentDungeon.roomList[newPosition[0]].id, DungeonController.instance.currentDungeon.roomList[newPosition[0]].Clean, DungeonCamDirEnum.LEFT);
                    oldPosition = DungeonController.instance.currentDungeon.roomList[DungeonController.instance.currentDungeon.currentRoomId].transform.localPosition;
                    // The new id is used as an index into roomList on the next line, so the
                    // target's position is read correctly only when each room's id equals its
                    // index in roomList.
                    DungeonController.instance.currentDungeon.currentRoomId = DungeonController.instance.currentDungeon.roomList[newPosition[0]].id; 
                    nextRoomPos = DungeonController.instance.currentDungeon.roomList[DungeonController.instance.currentDungeon.currentRoomId].transform.localPosition;
                    nextRoomPos = new Vector3(nextRoomPos.x,nextRoomPos.y,transform.localPosition.z);
                    // Old minus new: moving every room by this offset brings the target to where
                    // the current room stood. For example, a current room at (0,0) and a target at
                    // (10,0) give x = -10.
                    float x = oldPosition.x - nextRoomPos.x;
                    float y = oldPosition.y - nextRoomPos.y;
                    MoveAllObjects(x,y);

                    OnboardingController.instance.CheckSwipeNavigation();

                    if (OnboardingController.instance.BGW) {
                        // The onboarding flags use a different order from the adjacency array:
                        // right is 0, left 1, bottom 2 and top 3.
                        OnboardingController.instance.NavigationsBools[1] = true;
                    }
                }
                
                break;
            case DungeonCamDirEnum.TOP:
                if(newPosition[1] > -1){       
                    
                    DungeonController.instance.DCC.NextRoom(DungeonController.instance.currentDungeon.roomList[newPosition[1]].Assets, DungeonController.instance.currentDungeon.currentRoomId, DungeonController.instance.currentDungeon.roomList[newPosition[1]].id, DungeonController.instance.currentDungeon.roomList[newPosition[1]].Clean, DungeonCamDirEnum.TOP);
                    oldPosition = DungeonController.instance.currentDungeon.roomList[DungeonController.instance.currentDungeon.currentRoomId].transform.localPosition;
                    DungeonController.instance.currentDungeon.currentRoomId = DungeonController.instance.currentDungeon.roomList[newPosition[1]].id; 
                    nextRoomPos = DungeonController.instance.currentDungeon.roomList[DungeonController.instance.currentDungeon.currentRoomId].transform.localPosition;
                    nextRoomPos = new Vector3(nextRoomPos.x,nextRoomPos.y,transform.localPosition.z);
                    float x = oldPosition.x - nextRoomPos.x;
                    float y = oldPosition.y - nextRoomPos.y;
                    MoveAllObjects(x,y);

                    OnboardingController.instance.CheckSwipeNavigation();

                    if (OnboardingController.instance.BGW) {
                        OnboardingController.instance.NavigationsBools[3] = true;
                    }
                }
                
                break;
            case DungeonCamDirEnum.RIGHT:
                if(newPosition[2] > -1){                   
                    
                    DungeonController.instance.DCC.NextRoom(DungeonController.instance.currentDungeon.roomList[newPosition[2]].Assets, DungeonController.instance.currentDungeon.currentRoomId, DungeonController.instance.currentDungeon.roomList[newPosition[2]].id, DungeonController.instance.currentDungeon.roomList[newPosition[2]].Clean, DungeonCamDirEnum.RIGHT);
          
                    oldPosition = DungeonController.instance.currentDungeon.roomList[DungeonController.instance.currentDungeon.currentRoomId].transform.localPosition;
                    DungeonController.instance.currentDungeon.currentRoomId = DungeonController.instance.currentDungeon.roomList[newPosition[2]].id; 
                    nextRoomPos = DungeonController.instance.currentDungeon.roomList[DungeonController.instance.currentDungeon.currentRoomId].transform.localPosition;
                    nextRoomPos = new Vector3(nextRoomPos.x,nextRoomPos.y,transform.localPosition.z);
                    float x = oldPosition.x - nextRoomPos.x;
                    float y = oldPosition.y - nextRoomPos.y;
                    MoveAllObjects(x,y);

                    OnboardingController.instance.CheckSwipeNavigation();

                    if (OnboardingController.instance.BGW) {
                        OnboardingController.instance.NavigationsBools[0] = true;
                    }
                }
                
                break;
            case DungeonCamDirEnum.BOTTOM:
                if(newPosition[3] > -1){               
                    DungeonController.instance.DCC.NextRoom(DungeonController.instance.currentDungeon.roomList[newPosition[3]].Assets, DungeonController.instance.currentDungeon.currentRoomId, DungeonController.instance.currentDungeon.roomList[newPosition[3]].id, DungeonController.instance.currentDungeon.roomList[newPosition[3]].Clean, DungeonCamDirEnum.BOTTOM);       
                    oldPosition = DungeonController.instance.currentDungeon.roomList[DungeonController.instance.currentDungeon.currentRoomId].transform.localPosition;
                    DungeonController.instance.currentDungeon.currentRoomId = DungeonController.instance.currentDungeon.roomList[newPosition[3]].id; 
                    nextRoomPos = DungeonController.instance.currentDungeon.roomList[DungeonController.instance.currentDungeon.currentRoomId].transform.localPosition;
                    nextRoomPos = new Vector3(nextRoomPos.x,nextRoomPos.y,transform.localPosition.z);
                    float x = oldPosition.x - nextRoomPos.x;
                    float y = oldPosition.y - nextRoomPos.y;
                    MoveAllObjects(x,y);

                    OnboardingController.instance.CheckSwipeNavigation();

                    if (OnboardingController.instance.BGW) {
                        OnboardingController.instance.NavigationsBools[2] = true;
                    }
                }
                
                break;
        }

        //Change next rooms sprites
        DungeonController.instance.ChangeNextSprites();
        
    }

    public void SetInput(){
        CanInput = true;
    }

    public void DeactiveInput(){
        CanInput = false;
    }

    private void Inputs(){
        if(CanInput && CanSpam)
        {
            if(Input.GetKey(KeyCode.LeftArrow)){
                GoToNextRoom(DungeonCamDirEnum.LEFT);
            }
            else if(Input.GetKey(KeyCode.UpArrow)){
                GoToNextRoom(DungeonCamDirEnum.TOP);
            }
            else if(Input.GetKey(KeyCode.RightArrow)){
                GoToNextRoom(DungeonCamDirEnum.RIGHT);
            }
            else if(Input.GetKey(KeyCode.DownArrow)){
                GoToNextRoom(DungeonCamDirEnum.BOTTOM);
            }

            CanInput = false;
            CanSpam = false;
            Invoke("cooldownSpam",1f);
        }
    }

    /// <summary>
    /// Runs through Invoke by name one second after an accepted request.
    /// </summary>
    private void cooldownSpam()
    {
        CanSpam = true;
    }

    /// <summary>
    /// Entry point for a move request. CanSpam is cleared before the move starts, and cooldownSpam
    /// restores it one second later. Because Invoke names that method by string, renaming it
    /// without updating the string leaves CanSpam false. CanInput is not cleared here and stays
    /// under the control of SetInput() and DeactiveInput().
    /// </summary>
    public void SetInput(DungeonCamDirEnum Direction)
    {
        if(CanInput && CanSpam)
        {
            CanSpam = false;
            Invoke("cooldownSpam",1f);
            GoToNextRoom(Direction);
        }
    }

    /// <summary>
    /// Reports only whether move requests are enabled from outside; it does not reflect the CanSpam
    /// cooldown.
    /// </summary>
    public bool getCanInput(){
        return CanInput;
    }


    private void CooldownInput(){
        this.CanInput = true;
    }
}
