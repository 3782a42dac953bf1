/*
 * Runs a typed conversation with an NPC, which starts when the player stands in its trigger and
 * pushes the stick up past 0.7. Update polls the dialogue's own input each frame. The first Jump
 * on a line finishes the typing at once, and the next Jump advances through NextLine. After the
 * last line, the player's movement input is enabled again. The text set is chosen from the
 * doubleJumpDone flag on the player's WinningScript, and this NPC writes mission3hasStarted and
 * mission3 back into that same object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class NPC2Script : MonoBehaviour
{
    public GameObject player;
    private CharacterMovement characterMovement;
    private WinningScript winningScript;

    public GameObject npc;
    public GameObject dialogue;

    public TextMeshProUGUI textComponent;
    public string[] lines;
    public string[] linesCompleted;

    public float textSpeed;

    /// <summary>
    /// Kept apart from the PlayerInputs held by CharacterMovement, so Jump and Move still reach the
    /// dialogue while player movement is disabled.
    /// </summary>
    private PlayerInputs textInputs;

    public GameObject message; 

    public bool isInTrigger = false;
    private MeshRenderer message1Renderer;

    private string[] textLines;

    private int index;
    /// <summary>
    /// Stays false for the whole conversation, so holding the stick up does not restart the
    /// dialogue on every frame.
    /// </summary>
    public bool isNotTalking = true;

    void Start()
    {
        winningScript = player.GetComponent<WinningScript>();
        textComponent.text = string.Empty;
        characterMovement = player.GetComponent<CharacterMovement>();

        message1Renderer = message.GetComponent<MeshRenderer>();
    }

    /// <summary>
    /// Unity calls Awake before OnEnable, so textInputs already exists when OnEnable enables it.
    /// </summary>
    void Awake()
    {
        textInputs = new PlayerInputs();
        textInputs.Enable();
    }

    void Update()
    {
        // Definimos el vector movimiento que obtiene del player script los valores del joystick
        Vector2 movementText = textInputs.PlayerActions.Move.ReadValue<Vector2>();

        if (isInTrigger)
        {
            // Muestra el cartel del mensaje
            message1Renderer.enabled = true;

            // Si el joystick es hacia la parte superior
            if (movementText.y > 0.7f)
            {
                if (isNotTalking)
                {
                    isNotTalking = false;
                    textComponent.text = string.Empty;
                    isTalking();
                }         
            }
        }
        else
        {
            // Esconde el cartel del mensaje
            message1Renderer.enabled = false;
        }

        if (!isNotTalking)
        {
            if (textInputs.PlayerActions.Jump.triggered)
            {

                // Equal text means TypeLine has written the whole line. Otherwise Jump stops the
                // typing and shows the full line, so a line typed only as far as its first letter
                // needs two presses to move on.
                if (textComponent.text == textLines[index])
                {
                    NextLine(textLines);
                }
                else
                {
                    StopAllCoroutines();
                    textComponent.text = textLines[index];
                }
            }
        }
    }
    private void OnEnable()
    {
        textInputs.Enable();
    }

    private void OnDisable()
    {
        textInputs.Disable();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            isInTrigger = true;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            isInTrigger = false;
        }
    }
    public void isTalking()
    {
        textInputs.Enable();
        characterMovement.playerInputs.Disable();

        dialogue.SetActive(true);

        if (!winningScript.doubleJumpDone)
        {
            // Set every time this conversation opens before the double jump is done, not only the
            // first time.
            winningScript.mission3hasStarted = true;
            index = 0;
            textLines = lines;
        }
        else
        {
            index = 0;
            textLines = linesCompleted;
        }
        StartCoroutine(TypeLine(textLines));
    }

    void NextLine(string[] texto)
    {
        // With three lines, Jump moves index from 0 to 1 and from 1 to 2. At index 2, which equals
        // Length - 1, the dialogue closes instead.
        if (index < texto.Length - 1)
        {
            index++;
            textComponent.text = string.Empty;
            StartCoroutine(TypeLine(texto));
        }
        else
        {
            // Para el diálogo
            dialogue.SetActive(false);
            // Vuelve a activar el control al jugador
            characterMovement.playerInputs.Enable();
            // Marca el diálogo como no escrito
            isNotTalking = true;
            // mission3 is only set after the whole completion text has been read.
            if (winningScript.doubleJumpDone)
            {
                winningScript.mission3 = true;
            }
        }
    }
    IEnumerator TypeLine(string[] texto)
    {
        // WaitForSeconds uses scaled time, so typing waits while Time.timeScale is 0. An empty
        // line types nothing and already matches, so the next Jump moves on.
        foreach (char c in texto[index].ToCharArray())
        {
            textComponent.text += c;
            yield return new WaitForSeconds(textSpeed);
        }
    }
}
