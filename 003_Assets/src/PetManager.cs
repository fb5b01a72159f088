/*
 * Keeps one controller and GameObject per pet kind (bat, science monster, shark, ground pet,
 * fengzhenglong) and sends start, stop, enter and exit calls to whichever are registered.
 * SpawnPets creates a new goList and instantiates the chosen prefab, and each Register method
 * records a controller and adds its object to goList. Register calls therefore need SpawnPets to
 * have run first, because goList is created only there. Flags such as isPetIn and isPetStop make
 * repeated In/Out and Stop/Resume calls do nothing until the opposite call runs. ClearPets tells
 * the controllers to clean up and then destroys every object in goList.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PetManager : MarsSingelton<PetManager>
{
    // test pets.
    public GameObject[] tempPets;

    // go
    List<GameObject> goList;

    // events
    public delegate void StopDelegate();
    public StopDelegate OnStopDijing = null;
    public void SetStopDijingEvent(StopDelegate _event)
    {
        // Setting the delegate to null before adding means only the newest handler is ever held,
        // so repeated calls replace the handler rather than stacking it.
        this.OnStopDijing = null;
        this.OnStopDijing += _event;
    }
    public void ClearStopDijingEvent()
    {
        this.OnStopDijing = null;
    }

    // bat
    BatController batController;
    GameObject batGo;
    public void RegisterBat(BatController thebat)
    {
        batController = thebat;
        batGo = thebat.gameObject;
        goList.Add(batGo);
    }
    public void ClearBat()
    {
        if(batController!=null)
        {
            batController = null;
            // Removing the bat from goList stops a later ClearPets from calling Destroy on the
            // same object again.
            goList.Remove(batGo);
            Destroy(batGo);
        }
    }

    // science monster
    ScienceMonsterController scienceMonsterController;
    GameObject scienceMonsterGo;
    public void RegisterScienceMonster(ScienceMonsterController themonster)
    {
        scienceMonsterController = themonster;
        scienceMonsterGo = themonster.gameObject;
        goList.Add(scienceMonsterGo);
        // The science monster sets mount type 0 and the shark sets 1, so GetMountType reports
        // whichever of the two registered last.
        theMountType = 0;
    }

    // shark
    SharkController sharkController;
    GameObject sharkGo;
    public void RegisterShark(SharkController theShark)
    {
        sharkController = theShark;
        sharkGo = theShark.gameObject;
        goList.Add(sharkGo);
        theMountType = 1;
    }

    // groundPet
    public PetBase groundPetController;
    GameObject groundPetGo;
    public void RegisterGrounPet(PetBase thePet)
    {
        groundPetController = thePet;
        groundPetGo = thePet.gameObject;
        goList.Add(groundPetGo);
    }

    // fengzhenglong
    FengzhenglongSystem fengzhengController;
    GameObject fengzhengGo;
    public void RegisterFengzhenglong(FengzhenglongSystem fengzhenglong)
    {
        fengzhengController = fengzhenglong;
        fengzhengGo = fengzhenglong.gameObject;
        goList.Add(fengzhengGo);
    }

    /// <summary>
    /// Clear all pets.
    /// </summary>
    public void ClearPets()
    {
        if(scienceMonsterController!=null)
        {
            scienceMonsterController.ClearInfos();
        }
        if(sharkController!=null)
        {
            sharkController.ClearInfos();
        }
        if(groundPetController!=null)
        {
            groundPetController.ClearInfos();
        }
        if (batController != null)
        {
            batController.Exit();
        }

        batController = null;
        scienceMonsterController = null;
        sharkController = null;
        groundPetController = null;
        // The loop destroys every tracked object, including those whose controllers were just told
        // to ClearInfos or Exit above.
        if (goList.Count>0)
        {
            for (int i = 0; i < goList.Count; i++)
            {
                Destroy(goList[i]);
            }
            goList.Clear();
        }
    }    

    /// <summary>
    /// Init pet gameobject instantiate.
    /// </summary>
    public void InitPet()
    {
        StartCoroutine(SpawnPets());
    }

    /// <summary>
    /// Reset pets.
    /// </summary>
    public void ResetPet()
    {
        ClearPets();
        // ClearPets reads goList, so ResetPet throws if no spawn has ever created the list.
        // SpawnPets then replaces the list with a new one.
        InitPet();
    }

    /// <summary>
    /// Spawn pets while loading.
    /// </summary>
    IEnumerator SpawnPets()
    {
        goList = new List<GameObject>();

        if( MarsSingelton<GameInfo>.Instance.IsEndLess && MarsSingelton<GameInfo>.Instance.IsTryRide )
        {
            // Endless try-ride ignores the saved selection and forces index 6, so tempPets must
            // hold at least seven prefabs.
            petIndex = 6;
        }else{
            petIndex = MarsSingelton<DataManager>.Instance.GetRoleSelectPetIndex();
        }
        // An index of -1 means no pet is selected and nothing is spawned. Any other value indexes
        // tempPets directly, and an out-of-range value throws.
        if(petIndex!=-1)
        {
            // The new instance is not kept here. It enters goList only through one of the Register
            // methods.
            Instantiate(tempPets[petIndex], MarsSingelton<GameManager>.Instance.partnerStartPoint.position, Quaternion.identity);
        }

        // All state is reset each spawn, so the next ExcutePetIn and StopAllPet calls act again,
        // and the first endless entry can enable riding.
        isPetStop = false;
        isPetIn = false;
        isPetWithoutPartnerIn = false;
        isMountIn = false;

        isFirstEnter = true;
        // StartCoroutine runs everything before this first yield at once, so the spawn and the
        // flag reset finish inside the InitPet call.
        yield return null;
    }

    int theMountType;
    bool isFirstEnter;
    public int GetMountType()
    {
        return theMountType;
    }

    public int petIndex = -1;
    public bool isPetStop;
    /// <summary>
    /// while pet stop dijing, stop all the pets!
    /// </summary>
    public void StopAllPet()
    {
        // The guard makes a second StopAllPet do nothing until ResumeAllPet clears isPetStop.
        if (!isPetStop)
        {
            //Pets animation stop.
            if(batController!=null)
            {
                batController.Stop();
            }
            if(fengzhengController!=null)
            {
                fengzhengController.Stop();
            }
            if(scienceMonsterController!=null)
            {
                scienceMonsterController.Stop();
            }
            if(sharkController!=null)
            {
                sharkController.Stop();
            }
            if(groundPetController!=null)
            {
                groundPetController.Stop();
            }
            isPetStop = true;
        }
    }
    /// <summary>
    /// while pet resume dijing, resume all the pets!
    /// </summary>
    internal void ResumeAllPet()
    {
        if (isPetStop)
        {
            //Pets animation resume.
            if(batController!=null)
            {
                batController.Resume();
            }
            if(fengzhengController!=null)
            {
                fengzhengController.Resume();
            }
            if(scienceMonsterController!=null)
            {
                scienceMonsterController.Resume();
            }
            if(sharkController!=null)
            {
                sharkController.Resume();
            }
            if(groundPetController!=null)
            {
                groundPetController.Resume();
            }
            isPetStop = false;
        }
    }

    bool isPetIn;
    bool isPetWithoutPartnerIn;
    /// <summary>
    /// Let the pet in.
    /// </summary>
    public void ExcutePetIn()
    {
        if (!isPetIn)
        {
            if (batController != null)
            {
                batController.MoveInCamera();
            }
            if (fengzhengController != null)
            {
                fengzhengController.MakePetIn();
            }
            if (scienceMonsterController != null)
            {
                // isFirstEnter is shared by both mounts. In endless mode only the first entry
                // calls EnableRide, and every later entry calls Restart. If both mounts are
                // registered, the science monster, checked first, uses up the flag.
                if (MarsSingelton<GameInfo>.Instance.IsEndLess && isFirstEnter)
                {
                    scienceMonsterController.EnableRide();
                    isFirstEnter = false;
                }
                else
                {
                    scienceMonsterController.Restart();
                }
            }
            if (sharkController != null)
            {
                if (MarsSingelton<GameInfo>.Instance.IsEndLess && isFirstEnter)
                {
                    sharkController.EnableRide();
                    isFirstEnter = false;
                }
                else
                {
                    sharkController.Restart();
                }
            }
            if (groundPetController != null)
            {
                groundPetController.ResetPet();
            }
            isPetIn = true;

        }
    }
    public bool isMountIn;
    /// <summary>
    /// Unlike ExcutePetIn, this skips the isPetIn guard and the two mounts, and it marks isMountIn
    /// false.
    /// </summary>
    internal void ExcutePetInWitoutMount()
    {
        isMountIn = false;
        if (batController != null)
        {
            batController.MoveInCamera();
        }
        if (fengzhengController != null)
        {
            fengzhengController.MakePetIn();
        }
        if (groundPetController != null)
        {
            groundPetController.ResetPet();
        }
    }

    /// <summary>
    /// Let the pet out.
    /// </summary>
    public void ExcutePetOut()
    {
        if (isPetIn)
        {
            if (fengzhengController != null)
            {
                fengzhengController.MakePetOut();
            }
            if (groundPetController != null)
            {
                groundPetController.MakePetOut();
                // The stop handler fires only when a ground pet exists, after that pet's
                // MakePetOut.
                if (OnStopDijing != null)
                    OnStopDijing();
            }
            if (sharkController != null)
            {
                sharkController.Exit();
            }
            if (scienceMonsterController != null)
            {
                scienceMonsterController.Exit();
            }
            // Clearing isPetIn lets the next ExcutePetIn run its calls again.
            isPetIn = false;

        }
    }

    public void ExcuteOetOutWithoutMounting()
    {
        // Counterpart to ExcutePetInWitoutMount: it leaves the mounts and isPetIn untouched and
        // marks isMountIn true.
        isMountIn = true;
        if (fengzhengController != null)
        {
            fengzhengController.MakePetOut();
        }
        if (groundPetController != null)
        {
            groundPetController.MakePetOut();
        }
    }
}
