using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Drink station cup: fills over prepTime with a frame animation, then can be dragged to a
/// customer; it empties only after a correct serve.
/// </summary>
public class DrinksPrepHandler : MonoBehaviour
{
    //fill Glass Status
    int animationIndex;
    float currentTimer;
    public float prepTime = 5f;
    float fillGlassRate;
    Coroutine fillGlassRoutine;

    bool checkServeStatus = false;
    Ray emptyRay;
    public Sprite[] animationSprites;

    public float framesPerSecond;
    bool fillGlass;
    bool repeatAnimationIndex;
    bool isDrinkReady;

    //position dragging on cup
    Vector3 initialPosition;
    bool isDrinkDragged;
    string initialTag;
    GameObject servedCustomer;

    SpriteRenderer spriteRenderer;
    Sprite emptyCupSprite;

    RaycastHit hitInfo;
    Ray ray;

    Vector3 _Pos;

    void Start()
    {
        animationIndex = 0;
        currentTimer = 0;
        fillGlassRate = 0.25f;
        servedCustomer = null;
        checkServeStatus = false;

        fillGlass = true;
        repeatAnimationIndex = false;

        isDrinkReady = false;

        isDrinkDragged = false;

        initialPosition = transform.position;

        initialTag = transform.tag;

        spriteRenderer = GetComponent<Renderer>() as SpriteRenderer;
        emptyCupSprite = spriteRenderer.sprite;
        // The coroutine restarts itself every fillGlassRate seconds to raise fillGlass, pacing the
        // animation at 0.25 s per frame.
        fillGlassRoutine = StartCoroutine(FillGlass());
    }

    IEnumerator FillGlass()
    {
        yield return new WaitForSeconds(fillGlassRate);
        fillGlass = true;
        // Each run starts a new copy and stores its handle, so StopCoroutine in Update stops only
        // the latest, pending link of the chain.
        fillGlassRoutine = StartCoroutine(FillGlass());
    }

    private void Update()
    {
        currentTimer += Time.deltaTime;

        // With prepTime 5 and 0.25 s steps, about 20 fill ticks run before the cup switches to the
        // full sprite at index 5.
        if (!isDrinkReady && currentTimer >= prepTime)
        {
            isDrinkReady = true;
            Debug.Log("isDrinkReady: " + isDrinkReady);
            if (fillGlassRoutine != null)
            {
                StopCoroutine(fillGlassRoutine);
            }
            // animationSprites needs at least 6 entries.
            spriteRenderer.sprite = animationSprites[5];
        }

        if (!isDrinkReady && fillGlass == true)
        {
            fillGlass = false;
            spriteRenderer.sprite = animationSprites[animationIndex];
            animationIndex++;

            // Frames 0 to 3 play once; afterwards the index alternates between 3 and 4 until the
            // drink is ready.
            if (animationIndex == 4 && !repeatAnimationIndex)
            {
                repeatAnimationIndex = true;
            }
            else if(repeatAnimationIndex == true)
            {
                repeatAnimationIndex = false;
                animationIndex = 3;
            }
        }

        if (isDrinkReady == true)
        {
            checkPlayerTouch();

        }

        //Order Was Correct
        if (checkServeStatus == true && servedCustomer != null && servedCustomer.GetComponent<CustomerController>().wasDrinkOrderCorrect == true)
        {
            checkServeStatus = false;
            servedCustomer.GetComponent<CustomerController>().wasDrinkOrderCorrect = false;
            servedCustomer = null;
            resetPosition();
            // Only a correct serve empties and refills the cup; a wrong one just returns the full
            // cup to its spot.
            emptyCup();
        }

        //Order Was InCorrect
        if (checkServeStatus == true && servedCustomer != null && servedCustomer.GetComponent<CustomerController>().wasDrinkOrderInCorrect == true)
        {
            checkServeStatus = false;
            servedCustomer.GetComponent<CustomerController>().wasDrinkOrderInCorrect = false;
            servedCustomer = null;
            resetPosition();
        }

    }

    void emptyCup()
    {
        Debug.Log("emptyCup()");
        spriteRenderer.sprite = emptyCupSprite;
        animationIndex = 0;
        currentTimer = 0;
        fillGlassRate = 0.25f;

        fillGlass = true;
        repeatAnimationIndex = false;

        isDrinkReady = false;
        fillGlassRoutine = StartCoroutine(FillGlass());
    }

    void checkPlayerTouch()
    {
        if (Input.touches.Length > 0 && Input.touches[0].phase == TouchPhase.Began)
        {
            Vector3 wp = Input.touches[0].position;
            ray = Camera.main.ScreenPointToRay(wp);
        }
        else if (Input.GetMouseButtonDown(0))
        {
            Vector3 mp = Input.mousePosition;
            ray = Camera.main.ScreenPointToRay(mp);
        }
        else
        {
            // emptyRay is a default Ray, used so no tap-down this frame starts a drag.
            ray = emptyRay;
        }

        if (Physics.Raycast(ray, out hitInfo))
        {
            GameObject OBJ = hitInfo.transform.gameObject;

            if (OBJ.tag == "drink" && OBJ.name == gameObject.name)
            {
                isDrinkDragged = true;

                //drink
                gameObject.tag = "drinkOrder";
                Debug.Log("isDrinkDragged: " + isDrinkDragged);

            }
        }

        if (Input.GetMouseButton(0) && isDrinkDragged == true)
        {
            followInputPosition();
        }

        // As in the other movers, having no touches counts as release, so on desktop a drag ends
        // as soon as the mouse is not held.
        if (Input.GetMouseButtonUp(0) || Input.touches.Length < 1)
        {
            if (isDrinkDragged == true)
            {
                checkCorrectDrinkPlacement();
            }
        }

    }

    void checkCorrectDrinkPlacement()
    {
        GameObject[] myTempCustomersArray = GameObject.FindGameObjectsWithTag("customer");

        if (myTempCustomersArray.Length < 1)
        {
            Debug.Log("No customer");
            resetPosition();
            isDrinkDragged = false;
            transform.tag = initialTag;
            return;
        }


        bool isNearEnough = false;
        GameObject myCustomer = null;

        // When several customers are close enough, the last one in the array receives the drink.
        for (int i = 0; i < myTempCustomersArray.Length; i++)
        {
            Debug.LogError("isCloseEnoughToDrinkDelivery :" + myTempCustomersArray[i].GetComponent<CustomerController>().isCloseEnoughToDrinkDelivery);
            if (myTempCustomersArray[i].GetComponent<CustomerController>().isCloseEnoughToDrinkDelivery)
            {
                myCustomer = myTempCustomersArray[i];
                isNearEnough = true;
            }
        }

        //Serve Drink
        if (isNearEnough == true)
        {
            Debug.Log("Drink delivered to customer");
            servedCustomer = myCustomer;
            checkServeStatus = true;
            myCustomer.GetComponent<CustomerController>().receiveDrinkOrder();
        }
        else
        {
            Debug.Log("Drink not delivered to customer");
            resetPosition();
        }

        isDrinkDragged = false;
        transform.tag = initialTag;
    }

    void resetPosition()
    {
        transform.position = initialPosition;
    }

    void followInputPosition()
    {
        _Pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        _Pos = new Vector3(_Pos.x, _Pos.y, -0.5f);
        transform.position = _Pos + new Vector3(0, 0, 0);
    }

}
