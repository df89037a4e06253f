using UnityEngine;

/// <summary>
/// Every cube moves toward the player at the same speed, which rises with score.
/// </summary>
public class CubeController : MonoBehaviour
{
    public static CubeController Instance;

    private float _speed;

    private void Awake()
    {
        Instance = this;
    }
    private void Start()
    {
        _speed = 1;
    }

    /// <summary>
    /// 每帧更新
    /// </summary>
    void Update()
    {
        if (GameState.state == GameState.State.Play)
        {
            // Speed rises by 0.02 per point and is capped at 1.7, reached at index 35.
            _speed = 1 + GameManager.Instance.index * 0.02f;
            if (_speed >= 1.7f) {
                _speed = 1.7f;
            }
            _cubeMove(_speed);
        }
    }

    /// <summary>
    /// 控制每个cube从后往前移动
    /// </summary>
    /// <param name="Speed"></param>
    private void _cubeMove(float Speed)
    {
        transform.Translate(Vector3.forward * Speed * Time.deltaTime);
    }
}
