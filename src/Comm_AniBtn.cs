using UnityEngine;
using DG.Tweening;

public class Comm_AniBtn : MonoBehaviour
{
    float counter = 0;

    // Start is called before the first frame update
    void Start()
    {
        // Integer Random.Range excludes 3, so the start offset is 0, 1 or 2 and the first shake
        // comes 3 to 5 seconds in.
        counter = Random.Range(0, 3);
    }

    // Update is called once per frame
    void Update()
    {
        counter += Time.deltaTime;
        if (counter >= 5)
        {
            counter = 0;
            // The 4-second shake ends before the next one starts 5 seconds later.
            transform.DOShakeScale(4, 0.1f, 5, 90, true);
        }
    }
}
