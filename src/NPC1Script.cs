using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class NPC1Script : MonoBehaviour
{
    public GameObject player;
    public GameObject dialogue;
    public GameObject message;
    private MeshRenderer message1Renderer;
    private CharacterMovement characterMovement;
    private WinningScript winningScript;
    private PlayerInputs textInputs;

    public TextMeshProUGUI textComponent;
    public string[] lines;
    public string[] linesCompleted;
    public string[] linesFinished;
    public float textSpeed;

    public bool isInTrigger = false;
    public bool isNotTalking = true;

    private string[] textLines;
    private InventoryManager inventoryManager;
    public KeySO key; 

    private int index;

    void Start()
    {
        winningScript = player.GetComponent<WinningScript>();
        textComponent.text = string.Empty;
        characterMovement = player.GetComponent<CharacterMovement>();

        // Obtiene los componentes de los otros elementos
        message1Renderer = message.GetComponent<MeshRenderer>();
        inventoryManager = GameObject.Find("Inventory").GetComponent<InventoryManager>();
    }
    void Awake()
    {
        textInputs = new PlayerInputs();
        textInputs.Enable();
    }

    void Update()
    {
        // Obtiene los inputs del jugador        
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
                    // Empieza a hablar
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

        // Si el NPC está hablando
        if (!isNotTalking)
        {
            // Si se presiona el botón de saltar
            if (textInputs.PlayerActions.Jump.triggered)
            {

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

    // Si detecta la collision del player, el mensaje se activa
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            isInTrigger = true;
            
        }
    }

    // Si el player sale de la collision, el mensaje se desactiva
    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            isInTrigger = false;
        }
    }

    // El NPC habla durante el juego
    public void isTalking()
    {
        textInputs.Enable();
        // Quita el control al jugador
        characterMovement.playerInputs.Disable();

        // Reactiva el dialogo
        dialogue.SetActive(true);

        // Dependiendo del número de enemigos y misiones completadas,
        // el npc tendrá un texto diferente
        if (winningScript.enemies > 0)
        {
            index = 0;
            textLines = lines;
        }
        else if(winningScript.mission1 && winningScript.mission2 && winningScript.mission3)
        {
            index = 0;
            textLines = linesFinished;
            inventoryManager.AddKey(key);
        }
        else
        {
            index = 0;
            textLines = linesCompleted;
        }

        // Inicia el texto
        StartCoroutine(TypeLine(textLines));
    }

    // Pasa a la siguiente línea en el texto
    void NextLine(string[] texto)
    {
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

            isNotTalking = true;

            if (winningScript.enemies == 0)
            {
                // Activa la mission del npc1
                winningScript.mission1 = true;
            }
        }
    }

    // Define el texto actual, con una letra cada vez
    IEnumerator TypeLine(string[] texto)
    {
        foreach (char c in texto[index].ToCharArray())
        {
            textComponent.text += c;
            yield return new WaitForSeconds(textSpeed);
        }
    }
}
