using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pool of three background tiles reused in turn as the player advances.
/// </summary>
public class GameBackground : MonoBehaviour
{
    GameObject bgPrefab;                        // 첫 background Prefab
    List<GameObject> bgList;                     // 3개짜리 Background 리스트
    int totalBgLength;                          // background 생성된 총 개수
    public int index;                           // 현재 맵이 몇번째 맵인지
    Vector3 sizeOfPrefab;                       // background의 크기

    void Awake()
    {
        // Random.Range with ints excludes the maximum, so this picks 0 to 6.
        bgPrefab = (GameObject)Resources.Load("Prefabs/Backgrounds/Background_" + Random.Range(0, 7));
        index = bgPrefab.GetComponent<Background>().index;
        bgList = new List<GameObject>();
        sizeOfPrefab = bgPrefab.GetComponent<Renderer>().bounds.size;   // background의 크기
        totalBgLength = 0;

        for (int i = 0; i < 3; i++)
        {
            GameObject BgTile = Instantiate(bgPrefab);
            // Pool slots get indices 0 to 2. The index field of this class keeps the prefab's
            // value.
            BgTile.GetComponent<Background>().index = i;
            BgTile.transform.position = new Vector3(-100f, 100 * i, 0f);    // 화면 밖에 y = 0, 100, 200 으로 쌓아둔다
            BgTile.transform.parent = gameObject.transform;                 // 현재 GameObject의 자식으로 생성
            BgTile.SetActive(false);
            bgList.Add(BgTile);                                             // bgList에 넣는다.
        }

        bgList[0].SetActive(true);
        bgList[0].transform.position = bgPrefab.transform.position;         // bg[0]을 제일 처음북른 Prefab Background 위치에 둔다.
        // Slot 0 is in use, so the first MakeNextBackground call takes slot 1.
        totalBgLength++;
    }

    // 다음 Background를 만드는 함수
    public void MakeNextBackground()
    {
        bgList[totalBgLength % 3].SetActive(true);
        // Each new tile sits half a tile from the previous one along (-x, +z). A 20 × 20 size
        // gives an offset of (-10, 0, 10).
        bgList[totalBgLength % 3].transform.position = bgList[(totalBgLength - 1) % 3].transform.position + new Vector3(sizeOfPrefab.x * -0.5f, 0f, sizeOfPrefab.z * 0.5f);
        // The tile two steps back is parked and hidden, and it is the slot used next. For example,
        // totalBgLength 4 activates slot 1 and parks slot 2.
        if(totalBgLength > 1) {
            bgList[(totalBgLength - 2) % 3].transform.position = new Vector3(-100f, 100 * ((totalBgLength - 2) % 3), 0f);
            bgList[(totalBgLength - 2) % 3].SetActive(false);
        }
        totalBgLength++;
    }
}
