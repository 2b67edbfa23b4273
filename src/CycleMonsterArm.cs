/*
 * Represents one monster arm that carries an answer as a text mesh and an image, and animates it
 * through blown-off, regrow and idle states. Start spawns both answer objects on the arm's end
 * joint. DisplayAnswer fills them in and records whether the answer is correct. BlowOff starts the
 * loss animation, and Update moves to the next state once each clip finishes.
 */
using UnityEngine;
using System;

[System.Serializable]
public class CycleMonsterArm {
    public GameObject _Arm;
    public Collider _Collider;
    public Vector3 _AnswerOffset;
    public Vector3 _AnswerImageRotation;
    public string _ArmTransformPath = "Arm01_J/Arm02_J/Arm03_J/Arm04_J";

    [NonSerialized]
    public CycleMonsterArmState _State;

    [NonSerialized]
    public TextMesh _AnswerText;
    [NonSerialized]
    public GameObject _AnswerImage;

    [NonSerialized]
    public CmRK _RK;

    [NonSerialized]
    public bool _Correct = false;
    [NonSerialized]
    public bool _Clicked = false;

    public void Start(GameObject answerText, Vector3 answerScale, GameObject answerImage) {
        // The path names a child joint under the arm, and both answer objects are parented to it
        // so they move with the arm.
        Transform transform = _Arm.transform.Find(_ArmTransformPath);

        GameObject text = (GameObject)GameObject.Instantiate(answerText, transform.position, Quaternion.identity);
        text.transform.parent = transform;
        text.transform.localScale = answerScale;
        // The extra 0.1 on local Z sets the text slightly apart from the image, which sits at the
        // bare offset.
        text.transform.localPosition = _AnswerOffset + new Vector3(0, 0, 0.1f);

        _AnswerText = text.GetComponent<TextMesh>();

        _AnswerImage = (GameObject)GameObject.Instantiate(answerImage, transform.position, Quaternion.identity);

        _AnswerImage.transform.parent = transform;
        _AnswerImage.transform.localScale = answerScale;
        _AnswerImage.transform.localPosition = _AnswerOffset;
        _AnswerImage.transform.localRotation = Quaternion.Euler(_AnswerImageRotation);

        AnimationState answerAnim = _Arm.GetComponent<Animation>()["Idle"];

        // A random start time in the Idle clip keeps several arms from swaying in step.
        answerAnim.time = UnityEngine.Random.Range(0.0f, answerAnim.length);

        _Clicked = false;

    }

    public void Update() {

        switch (_State) {
            case CycleMonsterArmState.IDLE:
                if (CycleGameManager.pInstance._CycleController != null) {
                    // Matching the controller's rotation keeps the text facing the same way as the
                    // cycle controller.
                    _AnswerText.transform.rotation = CycleGameManager.pInstance._CycleController.transform.rotation;
                }
                break;
            case CycleMonsterArmState.BLOWNOFF:
                // ClampForever, set in BlowOff, lets normalizedTime go past 1, so this check can
                // see that the clip has finished.
                if (_Arm.GetComponent<Animation>()["BlownOff"].normalizedTime > 1) {
                    _State = CycleMonsterArmState.GROW;
                    _Arm.GetComponent<Animation>().CrossFade("Grow", 0.2f);
                    _Arm.GetComponent<Animation>()["Grow"].wrapMode = WrapMode.ClampForever;
                }
                break;
            case CycleMonsterArmState.GROW:
                if (_Arm.GetComponent<Animation>()["Grow"].normalizedTime > 1) {
                    _State = CycleMonsterArmState.IDLE;
                    _Arm.GetComponent<Animation>().CrossFade("Idle", 0.2f);
                    // The text that BlowOff hid comes back only after the arm has fully regrown.
                    _AnswerText.gameObject.SetActive(true);
                }
                break;
        }
    }

    public void BlowOff() {
        _State = CycleMonsterArmState.BLOWNOFF;
        _Arm.GetComponent<Animation>().CrossFade("BlownOff", 0.2f);
        _Arm.GetComponent<Animation>()["BlownOff"].wrapMode = WrapMode.ClampForever;
        _AnswerText.gameObject.SetActive(false);
    }

    public void DisplayAnswer(string answer, Texture image, CmRK inRK, bool correct) {
        _RK = inRK;
        // The record and the correctness flag stay stored on the arm for code that reads it later.
        _Correct = correct;

        _AnswerText.text = answer;
        _AnswerText.GetComponent<Renderer>().enabled = true;


                // A missing texture clears and hides the image, so MakeAnswerTextDisabled will leave
                // its renderer alone.
                if (_AnswerImage != null && image != null) {
                    _AnswerImage.GetComponent<Renderer>().material.mainTexture = image;
                    _AnswerImage.GetComponent<Renderer>().material.shader = Shader.Find("Transparent/Diffuse");
                    _AnswerImage.GetComponent<Renderer>().enabled = image != null;
                }
                else {
                    _AnswerImage.GetComponent<Renderer>().material.mainTexture = null;
                    _AnswerImage.GetComponent<Renderer>().enabled = false;
                }
    }

    public void MakeAnswerTextDisabled(bool isDisabled){
        _AnswerText.GetComponent<Renderer>().enabled = !isDisabled;
        // An image with no texture stays hidden whatever the flag says.
        if(_AnswerImage.GetComponent<Renderer>().material.mainTexture != null){
            _AnswerImage.GetComponent<Renderer>().enabled = !isDisabled;
        }
    }
}
