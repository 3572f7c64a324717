/*
 * Drives the chasing enemy. While a game runs it sleeps until woken, then moves toward the first
 * tile in GameManager's current list and eats the tiles it hits. Its speed rises by 0.3 per phase
 * every 5 seconds, capped by the enemy level. When it falls below the bottom of the screen it
 * switches to a fixed boost speed. Tile hits are counted, and past 50 they raise the enemy level
 * up to 3.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Enemy : MonoBehaviour
{
    GameManager gameManager;
    GlobalSFXManager globalSFXManager;
    Camera mainCamera;
    Transform enemyTransform;
    GameObject sleepEffect;

    public float speed;
    public bool isSleep;
    public int isBoost;        // 0 : not boost    1 : boost
    public float timeSum;      // 5초마다 속도가 증폭됨
    float distance;
    public int phase;

    void Awake()
    {
        gameManager = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameManager>();
        globalSFXManager = GameObject.Find("GlobalSFXManager").GetComponent<GlobalSFXManager>();
        mainCamera = Camera.main;
        sleepEffect = GameObject.Find("Sleep");

        if (gameManager.isGame)
        {
            speed = 2.0f;
            isSleep = true;
        }
        else
        {
            // Outside play it starts awake and at a slower speed.
            speed = 1.3f;
            AwakeEnemy();
        }
        isBoost = 0;
        timeSum = 0;
        phase = 0;
        enemyTransform = gameObject.transform;
    }
	
	void Start () {
        
    }

    void Update()
    {
        // The boost has two thresholds: it turns on below the screen's bottom edge and turns off
        // only above a quarter of the screen height, so it doesn't flicker near one line.
        if (mainCamera.WorldToScreenPoint(enemyTransform.position).y < -Screen.height * 0.0f)
        {
            isBoost = 1;
        }
        else if(mainCamera.WorldToScreenPoint(enemyTransform.position).y > Screen.height * 0.25f)
        {
            isBoost = 0;
        }
        // isBoost chooses between two speeds: at speed 2 and phase 2 the enemy moves 2.6 units per
        // second, and when boosted it moves 9 per second whatever the phase.
        distance = Time.deltaTime * ((speed + phase * 0.3f) * (1 - isBoost) + isBoost * 9f);

        if(!isSleep)
        {            
            // The target keeps the enemy's own height, so it moves only across the plane.
            Vector3 target = new Vector3(gameManager.currentTilesList[0].transform.position.x, enemyTransform.position.y, gameManager.currentTilesList[0].transform.position.z);
            enemyTransform.position = Vector3.MoveTowards(enemyTransform.position, target, distance);
            enemyTransform.LookAt(target);

            timeSum += Time.deltaTime;
            if(timeSum > 5f && gameManager.isGame)
            {
                // phase can reach enemyLevel + 1; at level 0 it stops at 1.
                if (phase < gameManager.enemyLevel+1)
                    phase++;
                timeSum = 0f;
            }
        }
    }

    private void OnCollisionEnter(Collision col)
    {
        if (col.collider.CompareTag("Player"))
        {
        }
        else if (col.collider.CompareTag("Tile"))
        {
            gameManager.enemyEatNum++;
            if (gameManager.isGame)
            {
                globalSFXManager.PlayBreakingBox();
            }
            // A level-up needs more than 50 eaten tiles, a level below 3, and a running game.
            if(gameManager.enemyEatNum > 50 && gameManager.enemyLevel < 3 && gameManager.isGame)
            {
                gameManager.EnemyLevelUp();
            }
        }
    }

    public void AwakeEnemy()
    {
        // sleepEffect is looked up once in Awake and may be absent, hence the null check.
        isSleep = false;
        if(sleepEffect != null)
            sleepEffect.SetActive(false);
    }
}
