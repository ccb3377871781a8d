/*
 * Runs a tap-to-connect mini game. It spawns red cells, white cells and shields as children of
 * this object. Each tap or click on an unmarked red cell, or on a touchable shield, marks it,
 * turns it cyan and links it by a line to the object marked before it. Every line carries a
 * trigger collider tagged Connection, and a white cell that reports that tag destroys all marked
 * objects and every line. Once all red cells and shields are marked, or setStop_game(true) is
 * called, every cell stops moving and the game counts as complete after half a second unless it
 * has failed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MiniGame : MonoBehaviour
{
    public AudioSource source;
    public AudioClip succesTouch;

    public Camera cam;
    /// <summary>
    /// Target width of the camera's normalized viewport rect. Update widens the rect until it
    /// reaches this width.
    /// </summary>
    public float cam_view_rect_view;

    public GameObject redbloodcell_Prefab;
    public GameObject whitebloodcell_Prefab;
    public GameObject shield_Prefab;

    /// <summary>
    /// All red cells must be marked to win, together with all shields. The list keeps its length
    /// after a failure, even though marked cells are destroyed.
    /// </summary>
    List<GameObject> RedBloodCell_List;
    public int Red_blood_cell_amt = 3;
    /// <summary>
    /// Marked objects in the order they were marked. The last entry is where the next line starts.
    /// The list is cleared when a line is crossed.
    /// </summary>
    List<GameObject> Touched_Cell_List;
    List<GameObject> WhiteBloodCell_List;
    public int White_blood_cell_amt = 1;
    List<GameObject> Shield_List;
    public int Shield_amt = 1;

    /// <summary>
    /// Counts of successful marks. They are reset only in Start, so a failure does not lower them.
    /// </summary>
    public int touched_rbc;
    public int touched_shield;

    public GameObject CellDeadEffect;

    LineRenderer line;
    Vector3 mousePos;
    /// <summary>
    /// Number of lines created. It is never decremented when lines are destroyed.
    /// </summary>
    int Connection;
    bool Mini_Game_Complete;

    bool Mini_Game_Failed;
    bool Stop_game;

    /// <summary>
    /// Seconds left before objects tagged CellParticle are removed. It starts at 2.5 and is reset
    /// to 2.5 on each failure.
    /// </summary>
    float delayDestroy = 2.5f;

    void Awake()
    {
        // The lists are created in Awake, which runs before any Start. This lets the add methods
        // be called from other objects' Start.
        RedBloodCell_List = new List<GameObject>();
        Touched_Cell_List = new List<GameObject>();
        WhiteBloodCell_List = new List<GameObject>();
        Shield_List = new List<GameObject>();
    }

    // Start is called before the first frame update
    void Start()
    {
        touched_rbc = 0;
        touched_shield = 0;
        cam.enabled = true;

        // Prefabs are instantiated at their prefab positions. SetParent keeps their world
        // position, so the parent does not move them.
        for (int i=0; i<Red_blood_cell_amt; i++) {
            GameObject temp = Instantiate(redbloodcell_Prefab);
            temp.transform.SetParent(transform);
            RedBloodCell_List.Add(temp);
        }

        for (int i=0; i<White_blood_cell_amt; i++) {
            GameObject temp = Instantiate(whitebloodcell_Prefab);
            temp.transform.SetParent(transform);
            WhiteBloodCell_List.Add(temp);
        }

        for (int i=0; i<Shield_amt; i++) {
            GameObject temp = Instantiate(shield_Prefab);
            temp.transform.SetParent(transform);
            Shield_List.Add(temp);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // The viewport grows 0.4 in width per second, anchored at x 0.09, y 0.07. For example, a
        // width of 0.1 reaches a target of 0.5 in about one second. The last step can pass the
        // target slightly.
        if (cam.rect.width < cam_view_rect_view) {
            float currentWidth = cam.rect.width + 0.4f  * Time.deltaTime;

            cam.rect = new Rect(0.09f, 0.07f, currentWidth, cam.rect.height);
            
        }

        // Touch input is handled first and mouse input after it. Both run every frame.
        checkInput();
        
        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = cam.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;

            if (Physics.Raycast(ray, out hit))
            {
                for (int i = 0; i < RedBloodCell_List.Count; i++ ) {
                    // The untouched check stops a cell from being counted twice.
                    if (hit.transform.gameObject == RedBloodCell_List[i].gameObject && RedBloodCell_List[i].GetComponent<CellBehavior>().touched == false) {
                        RedBloodCell_List[i].GetComponent<CellBehavior>().touched = true;
                        RedBloodCell_List[i].GetComponent<SpriteRenderer>().color = Color.cyan;
                        // The line is created before the cell is added to the list, so it runs
                        // from the previously marked object to this one.
                        createLineBtwCell(RedBloodCell_List[i].gameObject);
                        Touched_Cell_List.Add(RedBloodCell_List[i].gameObject);
                        source.PlayOneShot(succesTouch);

                        touched_rbc++;
                    }
                }

                for (int i = 0; i < Shield_List.Count; i++ ) {
                    // A shield also needs its VaccineBehaviour to be touchable before it can be
                    // marked.
                    if (hit.transform.gameObject == Shield_List[i].gameObject && Shield_List[i].GetComponent<VaccineBehaviour>().touched == false && Shield_List[i].GetComponent<VaccineBehaviour>().touchable == true) {
                        Shield_List[i].GetComponent<VaccineBehaviour>().touched = true;
                        Shield_List[i].GetComponent<SpriteRenderer>().color = Color.cyan;
                        createLineBtwCell(Shield_List[i].gameObject);
                        Touched_Cell_List.Add(Shield_List[i].gameObject);
                        source.PlayOneShot(succesTouch);

                        touched_shield++;
                    }
                }
            }
        }

        checkConnectionBroken();

        // With 3 red cells and 1 shield, the win condition needs 4 marked objects. While the
        // condition holds, a new checkGameWin coroutine starts every frame.
        if (Touched_Cell_List.Count == RedBloodCell_List.Count+Shield_List.Count || Stop_game == true) {
            StartCoroutine(checkGameWin());

            for (int i = 0; i < WhiteBloodCell_List.Count; i++ ) {
                if (WhiteBloodCell_List[i] != null) {
                    WhiteBloodCell_List[i].GetComponent<CellBehavior>().setstopMoving(true);
                }
            }
            for (int i = 0; i < RedBloodCell_List.Count; i++ ) {
                if (RedBloodCell_List[i] != null) {
                    RedBloodCell_List[i].GetComponent<CellBehavior>().setstopMoving(true);
                }
            }
        }
    }

    void checkInput()
    {
        if (Input.touchCount > 0)
        {
            Ray ray = cam.ScreenPointToRay(Input.GetTouch(0).position);
            RaycastHit hit;
            // Only the first touch is read, and only in its Began phase. Moved and ended phases do
            // nothing.
            switch (Input.GetTouch(0).phase) 
            {
                case TouchPhase.Began:
                
                    if (Physics.Raycast(ray, out hit))
                    {
                        for (int i = 0; i < RedBloodCell_List.Count; i++ ) {
                            if (hit.transform.gameObject == RedBloodCell_List[i].gameObject && RedBloodCell_List[i].GetComponent<CellBehavior>().touched == false) {
                                RedBloodCell_List[i].GetComponent<CellBehavior>().touched = true;
                                RedBloodCell_List[i].GetComponent<SpriteRenderer>().color = Color.cyan;
                                createLineBtwCell(RedBloodCell_List[i].gameObject);
                                Touched_Cell_List.Add(RedBloodCell_List[i].gameObject);
                                source.PlayOneShot(succesTouch);

                                touched_rbc++;
                            }
                        }

                        for (int i = 0; i < Shield_List.Count; i++ ) {
                        if (hit.transform.gameObject == Shield_List[i].gameObject && Shield_List[i].GetComponent<VaccineBehaviour>().touched == false && Shield_List[i].GetComponent<VaccineBehaviour>().touchable == true) {
                            Shield_List[i].GetComponent<VaccineBehaviour>().touched = true;
                            Shield_List[i].GetComponent<SpriteRenderer>().color = Color.cyan;
                            createLineBtwCell(Shield_List[i].gameObject);
                            Touched_Cell_List.Add(Shield_List[i].gameObject);
                            source.PlayOneShot(succesTouch);

                            touched_shield++;
                        }
                    }
                    }
                    break;
            }
        }
    }

    void addColliderToLine(Vector3 startPos, Vector3 endPos)
    {
        // The trigger collider that a white cell detects through the Connection tag. It is
        // parented to the line so it is destroyed along with it.
        BoxCollider col = new GameObject("Collider").AddComponent<BoxCollider>();
        col.isTrigger = true;
        col.tag = "Connection";

        col.transform.parent = line.transform;

        float lineLength = Vector3.Distance(startPos, endPos);
        // The box's X size is set to the segment length so that, once rotated, it spans the
        // segment. It is 2 wide to match the line width.
        col.size = new Vector3(lineLength, 2f, 1f);
        Vector3 midPoint = (startPos+endPos)/2;

        col.transform.position = midPoint;

        // The Y rotation is the arctangent of |dz/dx|, negated when dz and dx have the same sign.
        // For example, start (0,0,0) and end (4,0,4) give 1, then -1, then -45 degrees. That turns
        // the box's X axis toward +Z along the segment.
        float angle = Mathf.Abs((startPos.z - endPos.z)/(startPos.x - endPos.x));
        if ((startPos.z < endPos.z && startPos.x > endPos.x) ||(endPos.z < startPos.z && endPos.x < startPos.x)) {
            angle*=(1);
        }
        if ((endPos.z > startPos.z && endPos.x > startPos.x) ||(endPos.z < startPos.z && endPos.x < startPos.x)) {
            angle*=(-1);

        }
        angle = 180 / Mathf.PI * Mathf.Atan(angle);

        col.transform.Rotate(0f,angle,0f);
    }

    public void createLineBtwCell(GameObject nextPoint)
    {
        // The first mark has nothing before it, so no line is drawn for it.
        if (Touched_Cell_List.Count > 0) {
            line = new GameObject("Line").AddComponent<LineRenderer>();
            // Each line gets its own material. It is destroyed together with the line when a
            // connection breaks.
            line.material = new Material(Shader.Find("GUI/Text Shader"));
            line.tag = "Bridge";

            line.positionCount = 2;
            line.startWidth = 2f;
            line.endWidth = 2f;
            line.startColor = Color.magenta;
            line.endColor = Color.red;
            line.useWorldSpace = false;

            line.SetPosition(0, Touched_Cell_List[Touched_Cell_List.Count-1].transform.position);
            line.SetPosition(1, nextPoint.transform.position);

            addColliderToLine(Touched_Cell_List[Touched_Cell_List.Count-1].transform.position, nextPoint.transform.position);

            line.transform.parent = transform;
            // The field only carries the new line into addColliderToLine during this call.
            line = null;
            Connection++;
        }
        
    }

    public void checkConnectionBroken()
    {
        for (int i=0; i<WhiteBloodCell_List.Count;i++) {
            // A white cell touching any line's collider fails the game and removes every marked
            // object and line. Red cells that were never marked stay in place.
            if (WhiteBloodCell_List[i].GetComponent<CellBehavior>().getcollided_tag()=="Connection") {
                Mini_Game_Failed = true;
                for (int j=0; j<Touched_Cell_List.Count;j++) {
                    Destroy(Touched_Cell_List[j]);
                    // Destroy takes effect at the end of the frame, so the cell's position can
                    // still be read here to place the death effect.
                    GameObject temp = Instantiate(CellDeadEffect,Touched_Cell_List[j].transform.position,CellDeadEffect.transform.rotation);
                    temp.transform.parent = transform;
                }
                Touched_Cell_List.Clear();
                
                GameObject[] destoryBridge = GameObject.FindGameObjectsWithTag("Bridge");
                for(var i1 = 0 ; i1 < destoryBridge.Length ; i1++)
                {
                    // The material made for the segment goes with it.
                    Destroy(destoryBridge[i1].GetComponent<LineRenderer>().sharedMaterial);
                    Destroy(destoryBridge[i1]);
                }
                
                delayDestroy = 2.5f;
            }
        }

        // After the 2.5 s countdown ends, anything tagged CellParticle is destroyed on every
        // frame. This includes effects that appear later.
        GameObject[] cellParticles = GameObject.FindGameObjectsWithTag("CellParticle");
        if (delayDestroy<=0) {
            for (int i=0; i<cellParticles.Length;i++) {
                Destroy(cellParticles[i]);
            }
        }
            else if(delayDestroy > 0){
                delayDestroy -= Time.deltaTime;
            }
    }

    /// <summary>
    /// These getters let other scripts poll progress and the outcome.
    /// </summary>
    public int getTouched_Cell()
    {
        return Touched_Cell_List.Count;
    }

    public int getRed_Cell()
    {
        return RedBloodCell_List.Count;
    }

    public bool getMini_Game_Failed()
    {
        return Mini_Game_Failed;
    }

    public bool getMini_Game_Complete()
    {
        return Mini_Game_Complete;
    }
    /// <summary>
    /// After waiting 0.5 s, the game counts as complete only if it has not failed. A failure that
    /// happens during that wait still blocks completion.
    /// </summary>
    IEnumerator checkGameWin() {
        yield return new WaitForSeconds(0.5f);
        if (Mini_Game_Failed != true) {
            Mini_Game_Complete = true;
        }
    }

    /// <summary>
    /// Passing true ends the round through the same path as a full set of marks.
    /// </summary>
    public void setStop_game(bool Stop_game)
    {
        this.Stop_game = Stop_game;
    }

    /// <summary>
    /// Cells added here count toward the win condition just like those spawned in Start.
    /// </summary>
    public void addRedBloodCell(int amount)
    {
        for (int i=0; i<amount; i++) {
            GameObject temp = Instantiate(redbloodcell_Prefab);
            temp.transform.SetParent(transform);
            RedBloodCell_List.Add(temp);
        }
    }

    public void addWhiteBloodCell(int amount)
    {
        for (int i=0; i<amount; i++) {
            GameObject temp = Instantiate(whitebloodcell_Prefab);
            temp.transform.SetParent(transform);
            WhiteBloodCell_List.Add(temp);
        }
    }

    public void addShield(int amount)
    {
        for (int i=0; i<amount; i++) {
            GameObject temp = Instantiate(shield_Prefab);
            temp.transform.SetParent(transform);
            Shield_List.Add(temp);
        }
    }
}
