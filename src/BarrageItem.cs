/*
 * Animates one scrolling text item. SetText fills the Text, picks a lifetime, start position and
 * motion for the barrage type, and activates the object. Update then moves it every frame until
 * its lifetime ends. MoveOut hides it and parents it back under PoolRoot, which also stops further
 * movement.
 */
using UnityEngine;
using UnityEngine.UI;

public class BarrageItem : MonoBehaviour
{
    private BarrageType _BarrageType;
    private string _Text;
    public GameObject PoolRoot;
    public Text TextCtrl;
    private Vector3 _Speed;
    private Vector3 _StartPos;
    private float _DeltaTime;
    private bool bMoving;
    private Color _Color = Color.white;
    private bool _OutLine = true;
    public float VerticalSpeed = 500f;
    private float _MaxTime = 1f;
    private int lastRow = -1000;

    private void Start()
    {
    }

    private void Update()
    {
        if (bMoving)
        {
            _DeltaTime += Time.deltaTime;
            if (_BarrageType == BarrageType.Normal)
            {
                transform.localPosition = _StartPos - new Vector3(_DeltaTime * VerticalSpeed, 0f, 0f);
            }
            else
            {
                transform.localPosition += Time.deltaTime * _Speed;
            }
            if (_DeltaTime >= _MaxTime)
            {
                MoveOut();
            }
        }
    }

    public void SetText(string txt, BarrageType type)
    {
        bMoving = true;
        _DeltaTime = 0f;
        _Text = txt;
        _BarrageType = type;
        TextCtrl.text = _Text;
        if (_BarrageType == BarrageType.Normal)
        {
            // Normal items travel 800 plus the text width. With width 200 and VerticalSpeed 500
            // the lifetime is 2 s, and x moves from 500 to -500.
            _MaxTime = (800f + TextCtrl.preferredWidth) / VerticalSpeed;
            int depth = Random.Range(-2, 3);
            int row = Random.Range(-7, 8);
            // Rows run from -7 to 7, 40 units apart, and this item never repeats the row it used
            // last time.
            while (row == lastRow)
            {
                row = Random.Range(-7, 8);
            }
            lastRow = row;
            _StartPos = new Vector3(400f + TextCtrl.preferredWidth / 2f, row * 40f, depth);
        }
        else if (_BarrageType == BarrageType.Depth)
        {
            _MaxTime = Random.Range(3f, 5f);
            int x = Random.Range(-40, 41);
            // Depth items start at x -400..400 and y -350..-110 in steps of 10, then drift 10
            // units toward negative z over 3 to 5 s.
            int y = Random.Range(-35, -10);
            _StartPos = new Vector3(x * 10, y * 10, 2f);
            _Speed = new Vector3(0f, 0f, -10f) / _MaxTime;
        }
        transform.localPosition = _StartPos;
        gameObject.SetActive(true);
    }

    private void MoveOut()
    {
        bMoving = false;
        _DeltaTime = 0f;
        gameObject.SetActive(false);
        transform.SetParent(PoolRoot.transform);
    }
}
