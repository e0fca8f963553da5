using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Office worker brain: a dictionary maps each state to a method, and Update calls the method for
/// the current state every frame.
/// </summary>
public class OfficeWorkerStateMachine : MonoBehaviour
{
    [SerializeField]
    GameObject radArea;

    enum OfficeWorkerStates { IDLE, PATROL };
    [SerializeField]
    OfficeWorkerStates curState;

    Dictionary<OfficeWorkerStates, System.Action> fsm = new Dictionary<OfficeWorkerStates, System.Action>();

    NavMeshAgent myNavAgent;
    OfficeWorkerDataModel theOfficeWorker;
    GameObject[] pathNodes;
    // Start is called before the first frame update
    void Start()
    {
        // Gathers every tagged node in the scene, so the radiation area can ignore all of them and
        // not just this worker's own route.
        pathNodes = GameObject.FindGameObjectsWithTag("PathNode");

        for (int i = 0; i < pathNodes.Length; i++)
        {
            // radArea must have a Collider and every PathNode must have one too, or GetComponent
            // returns null and this call fails.
            Physics.IgnoreCollision(radArea.GetComponent<Collider>(), pathNodes[i].GetComponent<Collider>());
        }

        myNavAgent = this.gameObject.GetComponent<NavMeshAgent>();
        theOfficeWorker = this.gameObject.GetComponent<OfficeWorkerDataModel>();
        //Register the states of FSM with function pointers
        fsm.Add(OfficeWorkerStates.IDLE, StateIdle);
        fsm.Add(OfficeWorkerStates.PATROL, StatePatrol);

        SetState(OfficeWorkerStates.PATROL);
    }

    // Update is called once per frame
    void Update()
    {
        // Both states are registered in Start, so this lookup throws if curState ever holds a
        // value that was never added.
        if (fsm[curState] != null)
        {
            fsm[curState]();
        }
        else
        {
            SetState(OfficeWorkerStates.IDLE);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "PathNode" && other.transform == theOfficeWorker.GetMyPathNodes()[theOfficeWorker.GetPathIndex()])
        {
            // Only the node the worker is heading for moves it on to the next index; other
            // workers' nodes and its own earlier ones are passed through.
            theOfficeWorker.ModifyPathIndex(1);

            // Wraps back to the start once the index passes the last node, so with 4 nodes the
            // index runs 0,1,2,3,0 and so on.
            if(theOfficeWorker.GetPathIndex() >= theOfficeWorker.GetMyPathNodes().Length)
            {
                theOfficeWorker.ResetPathIndex();
            }
        }
    }

    void SetState(OfficeWorkerStates nextState)
    {
        curState = nextState;
    }

    void StateIdle()
    {

    }

    void StatePatrol()
    {
        // Needs at least one node in the worker's path, or this index is out of range on the first
        // frame.
        Vector3 dest = theOfficeWorker.GetMyPathNodes()[theOfficeWorker.GetPathIndex()].transform.position;
        myNavAgent.SetDestination(dest);
    }
}
