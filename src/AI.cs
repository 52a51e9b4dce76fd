/*
 * Drives one computer opponent. Each Turn call is time-gated, then tries two moves in order. First
 * it sends planes from its nearest strong enough island to a floating power-up that none of its
 * own planes is already chasing. Failing that, it scores every island it does not hold. For the
 * score it projects incoming traffic, simulates every eligible owned island sending half its
 * armies, and keeps only targets it would end up owning. It attacks the best one only if enough
 * armies would remain. SetOwner must run before Turn, because every query uses the stored owner.
 */
using UnityEngine;
using UnityEngine.UI;

public class AI : MonoBehaviour {


    private GameManager gameManager;
    private OwnerData.Owner owner;
    /// <summary>
    /// Time of the last island attack. Awake sets it to the start time, so the first attack waits
    /// at least minActionTime.
    /// </summary>
    private float lastAction;
    /// <summary>
    /// Time of the last full evaluation. It throttles the costly scoring pass while the action gate
    /// is open.
    /// </summary>
    private float lastTurn;

    public float minEvalTime = 1f;
    public float minActionTime = 15f;

	internal void SetOwner(OwnerData.Owner AIplayer)
    {
        owner = AIplayer;
    }

    private void Awake()
    {
        gameManager = FindObjectOfType<GameManager>();
        lastAction = Time.time;
    }

    /// <summary>
    /// A positive offset pushes the next allowed action further away. With offset 5 and
    /// minActionTime 15, acting waits at least 20 seconds.
    /// </summary>
    public void ResetLastAction(float offset = 0f)
    {
        lastAction = Time.time + offset;
    }

    /// <summary>
    /// This is an attempt at an AI method that will evaluate the game state and pick out the best
    /// island to target and make a move.
    /// </summary>
    internal void Turn()
    {
        // Read on every call; values 2 and 1 pick the target-skipping rules below.
        int GameMode = PlayerPrefsManager.GetMode();
        //Rate Limit actions.         
        if (Time.time - lastAction > minActionTime) {
            if (Time.time - lastTurn < minEvalTime) {
                return;
            }
            lastTurn = Time.time;

            FloatingPowerUpController[] fpuArray = gameManager.GetAllFPUs();
            float fpuDistance = float.PositiveInfinity;
            IslandController islandHolder = null;
            FloatingPowerUpController fpuHolder = null;
            // Finds the closest pair of owned island and power-up over all pairs, counting only
            // islands that can spare the requirement.
            foreach (FloatingPowerUpController fpu in fpuArray) {
                IslandController[] iArray = gameManager.GetIslands(owner);
                foreach (IslandController i in iArray)
                {
                    // An island must hold more than one and a half times the bonus. A Plus20
                    // power-up (requirement 20) needs more than 30 armies.
                    if (i.Armies > fpu.GetArmyRequirement()*1.5)
                    {
                        float dist = Vector2.Distance(i.transform.position, fpu.transform.position);
                        if (dist < fpuDistance)
                        {
                            islandHolder = i;
                            fpuHolder = fpu;
                            fpuDistance = dist;
                        }
                    }
                }
            }

            if (islandHolder != null && fpuHolder != null)
            {
                // Skips the power-up if one of this owner's planes already targets it, so the same
                // bonus is not chased twice.
                bool NoAttack = false;
                PlaneController[] pArray = gameManager.GetPlanes(owner);
                foreach (PlaneController p in pArray)
                {
                    if (p.Target == fpuHolder)
                    {
                        NoAttack = true;
                        break;
                    }
                }
                // A power-up attack returns without touching lastAction, so the island-scoring
                // pass is not reached on this call.
                if (!NoAttack)
                {
                    gameManager.AttackFPUAI(islandHolder, fpuHolder);
                    return;
                }
            }

            IslandController highestSelection = null;
            float selectedTotal = 0;
            IslandController strongestIsland = null;
            // The attack-ready island with the most armies is the origin used for all distance
            // measurements below.
            foreach (IslandController i in gameManager.GetIslands(owner))
            {
                if (i.HasEnoughToAttack)
                {
                    selectedTotal += Mathf.Floor(gameManager.GetAfterIncoming(i).Armies / 2);
                    if (strongestIsland == null)
                    {
                        strongestIsland = i;
                    }
                    else if (i.Armies > strongestIsland.Armies)
                    {
                        strongestIsland = i;
                    }
                }
            }
            // Nothing can attack, so there is nothing to score.
            if (strongestIsland == null) { return; }
            string debug = string.Empty;
            float highestScore = 0.0f;

            int armyThreshold = 15;
            float maxArmy = 0.0f;
            //Evaluate game state
            foreach (IslandController i in gameManager.GetIslandsBut(owner)) {
                float ownerMultiplier = 1.0f;
                // Islands held by anyone score lower, because this multiplier divides the score.
                if (i.owner != OwnerData.Owner.None) { ownerMultiplier = 1.3f; }
                PhantomIslandController phantIsland = gameManager.GetAfterIncoming(i);
                debug += i.islandID + ": After incoming we expect " + phantIsland.Armies + " (" + phantIsland.owner + ").\n";
                // In mode 2, any island projected to belong to a player other than Player1 or None is
                // skipped. In mode 1, Player2 skips islands going to Player1 or Player2, and Player3
                // or Player4 skip islands going to either of those two.
                if (GameMode == 2 && phantIsland.owner != OwnerData.Owner.None && phantIsland.owner != OwnerData.Owner.Player1)
                {
                    debug += "\t1vAll: Island will be owned by friendly.\n";
                    continue;
                }
                else if (GameMode == 1)
                {
                    if (owner == OwnerData.Owner.Player2)
                    {
                        if (phantIsland.owner == OwnerData.Owner.Player1 || phantIsland.owner == OwnerData.Owner.Player2)
                        {
                            debug += "\t2v2: Island will be owned by friendly.\n";
                            continue;
                        }
                    }
                    else if (owner == OwnerData.Owner.Player3 || owner == OwnerData.Owner.Player4)
                    {
                        if (phantIsland.owner == OwnerData.Owner.Player3 || phantIsland.owner == OwnerData.Owner.Player4)
                        {
                            debug += "\t2v2: Island will be owned by enemy.\n";
                            continue;
                        }
                    }
                }

                // Already heading to this owner after incoming planes, so attacking would add
                // nothing.
                if (phantIsland.owner == owner)
                {
                    debug += i.islandID + ": This island will be owned by AI in the future (" + i.Armies + ").\n";
                    continue;
                }
                // Simulates every attack-ready owned island sending half its current armies at the
                // projected island.
                foreach (IslandController a in gameManager.GetIslands(owner))
                {
                    if (a.HasEnoughToAttack)
                    {
                        PhantomPlaneController newPhantom = new PhantomPlaneController();
                        newPhantom.SetArmies((int)Mathf.Floor(a.Armies / 2));
                        newPhantom.SetOwner(owner);
                        phantIsland.ReceiveAttack(newPhantom);
                    }
                }
                // Only targets the simulation says this owner captures go on to scoring.
                if (phantIsland.owner != owner) { debug += i.islandID + ": Negative result: " + phantIsland.owner + ": " + phantIsland.Armies + " on island with " + i.Armies + ".\n"; continue; }
                else { debug += i.islandID + ": Possible result: " + phantIsland.Armies + ": " + phantIsland.Armies + " on island with " + i.Armies + ".\n"; }
                float modifiedArmies = phantIsland.Armies;
                float dist = gameManager.getDistance(i, strongestIsland);
                // Power-ups shrink the divisor, so bigger bonuses raise the score more, from 5%
                // for Plus10 up to 30% for DoubleGen.
                if (i.PowerUpAvailable != IslandController.PowerUp.None)
                {
                    switch (i.PowerUpAvailable)
                    {
                        case IslandController.PowerUp.Plus10:
                            ownerMultiplier *= 0.95f;
                            break;
                        case IslandController.PowerUp.Plus20:
                            ownerMultiplier *= 0.9f;
                            break;
                        case IslandController.PowerUp.Plus40:
                            ownerMultiplier *= 0.8f;
                            break;
                        case IslandController.PowerUp.DoubleGen:
                            ownerMultiplier *= 0.7f;
                            break;
                    }
                }
                // For 27 remaining armies, size 2, distance 10 and a neutral Plus20 island, the
                // score is 27^0.33 (about 2.97) times 2, divided by 10 times 0.9, giving about
                // 0.66.
                float result = Mathf.Pow(modifiedArmies, 0.33f) * i.GetIslandSize() / (dist * ownerMultiplier);
                debug += "\tScore: " + result + "\n";
                // Scores below zero never win.
                if (result > highestScore)
                {
                    highestSelection = i;
                    highestScore = result;
                    maxArmy = modifiedArmies;
                }
            }
            // The attack is skipped if the best target would be left with fewer than 15 armies.
            // lastAction is unchanged, so evaluation repeats after minEvalTime.
            if (maxArmy < armyThreshold) {
                return;
            }
            if (highestSelection != null){
                debug += highestSelection.islandID + ": Attacking with total strength (" + selectedTotal +") with expected score: "+ highestScore + " and result: " + maxArmy;
                gameManager.Attack(owner, highestSelection);
                // Restarts the minActionTime wait only after a real island attack.
                lastAction = Time.time;
            }
        }
    }
}
