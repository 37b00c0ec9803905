/*
 * Decides at startup whether to ask for ad-personalization consent, then initializes the ad SDK
 * with that choice and moves to build index 1. The choice is kept in PlayerPrefs through
 * valueGDPR: 1 means accepted, 2 means declined, and the default 0 means not yet asked. Start
 * reads it. A stored answer, or a false result from geoEU, starts the game after a fixed delay;
 * otherwise the localized consent panel stays up until yesGDPR or noGDPR records an answer and
 * loads the scene asynchronously with a percentage shown. Awake separately initializes the
 * Facebook SDK and ties game pause to its overlay visibility.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Facebook.Unity;

public class Init : MonoBehaviour {
    /// <summary>
    /// Consent state stored under the key "GDPR". The setter does not call PlayerPrefs.Save, so
    /// every writer in this class saves right after setting it.
    /// </summary>
    public static int valueGDPR {
        get {return PlayerPrefs.GetInt("GDPR", 0);}
        set {PlayerPrefs.SetInt("GDPR", value);}
    }	

    /// <summary>
    /// Found once in Start. yes and no point at the Text children of the buttons, so their labels
    /// can be rewritten; no is also the object hidden once loading starts.
    /// </summary>
    GameObject LearnMore, agreement, yes, no;
    /// <summary>
    /// Kept as a field so the progress loop in gotoGame2 can poll it each frame.
    /// </summary>
    AsyncOperation asyncScene;
    // Start is called before the first frame update
    void Start () {
        Application.targetFrameRate = 60;
        // GameObject.Find returns only active objects, so every path here must be active in the
        // scene at load. A missing one yields null, and the later SetActive or GetComponent calls
        // then throw.
        GameObject panel = GameObject.Find("Canvas/GDPR");
        LearnMore = GameObject.Find("Canvas/learnMore");
        agreement = GameObject.Find("Canvas/GDPR/agreement");
        yes = GameObject.Find("Canvas/GDPR/yes/Text");
        no = GameObject.Find("Canvas/GDPR/no/Text");
        // The learn-more view is looked up while still active and only then hidden; learnMoreGDPR
        // is the only code here that shows it again.
        LearnMore.SetActive(false);


        // A stored answer skips the panel: 1 starts with consent granted and 2 with it refused,
        // both through the timed scene load.
        if(valueGDPR == 1)
        {
            panel.SetActive(false);
            startGame(true, 1);
        }
        else if(valueGDPR == 2){
            panel.SetActive(false);
            startGame(false, 1);
        }else if(!geoEU())
        {
            laungueGDPR();            
            panel.SetActive(false);
            valueGDPR = 1;
            PlayerPrefs.Save();
            startGame(true, 1);            
        }else
        {
            // Only an unanswered EU guess shows the panel, and control then waits for yesGDPR or
            // noGDPR to be called.
            laungueGDPR();
            panel.SetActive(true);
        }
    }

    /// <summary>
    /// Used when no prompt was shown: waits three seconds of scaled time, then loads build index 1
    /// synchronously.
    /// </summary>
    IEnumerator gotoGame(){        
        yield return new WaitForSeconds(3);
        SceneManager.LoadScene(1);
        
    }

    /// <summary>
    /// Used after the user answers: waits one frame, hides every consent control except the yes
    /// label, then reuses that label as a load percentage.
    /// </summary>
    IEnumerator gotoGame2()
    {
        yield return null;
        LearnMore.SetActive(false);
        agreement.SetActive(false);
        no.SetActive(false);
        
        asyncScene = SceneManager.LoadSceneAsync(1);
        while (!asyncScene.isDone)
        {
            // Progress runs from 0 to 1; for example, 0.456 becomes 45.6, rounds to 46 and is
            // shown as "46%".
            float progress = asyncScene.progress * 100;
            int progressRounded = Mathf.RoundToInt(progress);            
            yes.GetComponent<Text>().text = progressRounded.ToString() + "%";
            yield return null;
        }
    }
    /// <summary>
    /// value is passed to the ad SDK's initialize call as the consent flag. shema only picks the
    /// transition: 1 selects the timed load, and any other value selects the progress load.
    /// </summary>
    void startGame(bool value, int shema)
    {
        string baseId = "YOUR_APPODEAL_APP_KEY";

        AppodealAds.Unity.Api.Appodeal.initialize(baseId, 135, value);
        
        if(shema == 1){
            // The coroutines are started by their name as a string, so renaming gotoGame or
            // gotoGame2 breaks this without a compile error.
            StartCoroutine("gotoGame");
        }
        else
        {
            StartCoroutine("gotoGame2");
        }
        
    }

    /// <summary>
    /// Runs before Start, so SDK setup begins whichever consent branch Start takes. If the SDK is
    /// already initialized, this only reports an app activation.
    /// </summary>
    void Awake()
    {
        if(!FB.IsInitialized)
        {
            FB.Init(InitCallback, OnHideUnity);
        }else
        {
            FB.ActivateApp();
        }
    }

    /// <summary>
    /// Called by the SDK when initialization ends. Activation is reported only if initialization
    /// succeeded; a failure is just logged.
    /// </summary>
    void InitCallback()
    {
        if(FB.IsInitialized)
        {
            FB.ActivateApp();
        }else
        {
            Debug.Log("Failed to Initialize the Facebook SDK");
        }
    }

    /// <summary>
    /// Pauses gameplay by setting timeScale to 0 while the SDK reports the game as hidden, and
    /// restores 1 when it is shown again.
    /// </summary>
    void OnHideUnity(bool isGameShown)
    {
        if(!isGameShown)
        {
            Time.timeScale = 0;
        }else
        {
            Time.timeScale = 1;
        }
    }

    /// <summary>
    /// Guesses EU residence from the device language. Portuguese and English also need the current
    /// UTC offset string to be exactly "00:00:00" or "01:00:00". For example, English at +01:00
    /// returns true, while English at +05:30 formats as "05:30:00" and returns false.
    /// </summary>
    bool geoEU(){
        if(Application.systemLanguage == SystemLanguage.Basque || 
        Application.systemLanguage == SystemLanguage.Bulgarian || 
        Application.systemLanguage == SystemLanguage.Catalan  || 
        Application.systemLanguage == SystemLanguage.Czech ||
        Application.systemLanguage == SystemLanguage.Danish ||       
        Application.systemLanguage == SystemLanguage.Dutch ||       
        Application.systemLanguage == SystemLanguage.Estonian || 
        Application.systemLanguage == SystemLanguage.Faroese || 
        Application.systemLanguage == SystemLanguage.Finnish  || 
        Application.systemLanguage == SystemLanguage.French ||        
        Application.systemLanguage == SystemLanguage.German ||       
        Application.systemLanguage == SystemLanguage.Greek  ||  
        Application.systemLanguage == SystemLanguage.Italian ||        
        Application.systemLanguage == SystemLanguage.Latvian ||       
        Application.systemLanguage == SystemLanguage.Lithuanian ||       
        Application.systemLanguage == SystemLanguage.Romanian ||
        Application.systemLanguage == SystemLanguage.SerboCroatian ||
        Application.systemLanguage == SystemLanguage.Slovak  || 
        Application.systemLanguage == SystemLanguage.Slovenian || 
        Application.systemLanguage == SystemLanguage.Spanish ||
        Application.systemLanguage == SystemLanguage.Swedish  ||
        Application.systemLanguage == SystemLanguage.Hungarian  || 
        Application.systemLanguage == SystemLanguage.Polish  ||
        ((System.DateTimeOffset.Now.Offset.ToString()) == "01:00:00" && 
        Application.systemLanguage == SystemLanguage.Portuguese) || 
        ((System.DateTimeOffset.Now.Offset.ToString()) == "00:00:00" && 
        Application.systemLanguage == SystemLanguage.Portuguese) ||
        ((System.DateTimeOffset.Now.Offset.ToString()) == "01:00:00" && 
        Application.systemLanguage == SystemLanguage.English) ||
        ((System.DateTimeOffset.Now.Offset.ToString()) == "00:00:00" && 
        Application.systemLanguage == SystemLanguage.English) ||
        ((System.DateTimeOffset.Now.Offset.ToString()) == "02:00:00" && 
        Application.systemLanguage == SystemLanguage.German)
        ) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Public entry for accepted consent: stores and saves 1, then initializes ads with consent and
    /// loads with visible progress.
    /// </summary>
    public void yesGDPR(){        
        valueGDPR = 1;
        PlayerPrefs.Save();
        startGame(true, 2);        
    }

    /// <summary>
    /// Public entry for refused consent: stores and saves 2, then initializes ads without consent
    /// and takes the same progress load.
    /// </summary>
    public void noGDPR(){        
        valueGDPR = 2;
        PlayerPrefs.Save();
        startGame(false, 2);        
    }

    /// <summary>
    /// Only shows the learn-more view; apart from gotoGame2, nothing here hides it again.
    /// </summary>
    public void learnMoreGDPR(){ 
        LearnMore.SetActive(true);
    }

    /// <summary>
    /// Rewrites the agreement text and both button labels for the device language. A language
    /// without a branch keeps the texts set in the scene.
    /// </summary>
    void laungueGDPR(){
        if(Application.systemLanguage == SystemLanguage.Bulgarian)
        {
            agreement.GetComponent<Text>().text = "С приемането си потвърждавате, че имате навършени 16 години и бихте искали да получавате персонализации. Научете повече.";
            yes.GetComponent<Text>().text = "АЗ СЪМ СЪГЛАСЕН ДА";
            no.GetComponent<Text>().text = "Не благодаря";
        }else if(Application.systemLanguage == SystemLanguage.Czech)
        {
            agreement.GetComponent<Text>().text = "Udělením svého souhlasu potvrzujete, že jste starší 16 let a že si přejte reklamu uzpůsobenou osobním potřebám. Získejte více informací.";
            yes.GetComponent<Text>().text = "ANO, SOUHLASÍM S TÍM";
            no.GetComponent<Text>().text = "Ne, děkuji";
        }else if(Application.systemLanguage == SystemLanguage.Danish)
        {
            agreement.GetComponent<Text>().text = "Ved at acceptere bekræfter du, at du er over 16 år, og at du ønsker en personlig oplevelse med reklamer. Lær mere.";
            yes.GetComponent<Text>().text = "JA JEG ER ENIG";
            no.GetComponent<Text>().text = "Nej tak";
        }else if(Application.systemLanguage == SystemLanguage.Estonian)
        {
            agreement.GetComponent<Text>().text = "Nõustudes kinnitate, et olete üle 16 aasta vana ning soovite personaliseeritud reklaamikogemust. Rohkem infot.";
            yes.GetComponent<Text>().text = "JAH, MA NÕUSTUN";
            no.GetComponent<Text>().text = "Ei aitäh";
        }else if(Application.systemLanguage == SystemLanguage.Finnish)
        {
            agreement.GetComponent<Text>().text = "Hyväksymällä vahvistat olevasi yli 16-vuotias ja haluavasi yksilöllisen mainoskokemuksen. Lue lisää.";
            yes.GetComponent<Text>().text = "KYLLÄ OLEN SAMAA MIELTÄ";
            no.GetComponent<Text>().text = "Ei kiitos";
        }else if(Application.systemLanguage == SystemLanguage.French)
        {
            agreement.GetComponent<Text>().text = "En acceptant, vous confirmez que vous avez plus de 16 ans et que vous souhaitez obtenir une expérience publicitaire personnalisée. En savoir plus.";
            yes.GetComponent<Text>().text = "OUI JE SUIS D'ACCORD";
            no.GetComponent<Text>().text = "Non, merci";
        }else if(Application.systemLanguage == SystemLanguage.German)
        {
            agreement.GetComponent<Text>().text = "Indem Sie zustimmen, bestätigen Sie, dass Sie mindestens 16 Jahre alt sind und personalisierte Werbeanzeigen sehen möchten. Weitere Infos.";
            yes.GetComponent<Text>().text = "JA, ICH STIMME ZU";
            no.GetComponent<Text>().text = "Nein danke";
        }else if(Application.systemLanguage == SystemLanguage.Greek)
        {
            agreement.GetComponent<Text>().text = "Συμφωνώντας, επιβεβαιώνετε ότι είστε άνω των 16 ετών και επιθυμείτε μια εξατομικευμένη εμπειρία διαφήμισης. Μάθετε περισσότερα.";
            yes.GetComponent<Text>().text = "ΝΑΙ ΕΓΩ ΣΥΜΦΩΝΩ";
            no.GetComponent<Text>().text = "Οχι ευχαριστώ";
        }else if(Application.systemLanguage == SystemLanguage.Italian)
        {
            agreement.GetComponent<Text>().text = "Nell'accettare, confermate di avere più di 16 anni e che desiderate un'esperienza pubblicitaria personalizzata. Maggiori informazioni.";
            yes.GetComponent<Text>().text = "SI, SONO D'ACCORDO";
            no.GetComponent<Text>().text = "No grazie";
        }else if(Application.systemLanguage == SystemLanguage.Latvian)
        {
            agreement.GetComponent<Text>().text = "Piekrītot, jūs apstiprināt to, ka esat vecāki par 16 gadiem un vēlaties personalizēt reklāmas. Uzzināt vairāk.";
            yes.GetComponent<Text>().text = "JĀ, ES PIEKRĪTU";
            no.GetComponent<Text>().text = "Nē paldies";
        }else if(Application.systemLanguage == SystemLanguage.Lithuanian)
        {
            agreement.GetComponent<Text>().text = "Sutikdami jūs patvirtinate, kad jums yra daugiau negu 16 metų ir kad norite reklamavimo patirtį pritaikyti sau. Sužinokite daugiau.";
            yes.GetComponent<Text>().text = "TAIP, AŠ SUTINKU";
            no.GetComponent<Text>().text = "Ne ačiū";
        }else if(Application.systemLanguage == SystemLanguage.Romanian)
        {
            agreement.GetComponent<Text>().text = "Fiind de acord, confirmați că aveți peste 16 ani și că doriți o experiență privind reclamele personalizată. Aflați mai multe.";
            yes.GetComponent<Text>().text = "DA, SUNT DE ACORD";
            no.GetComponent<Text>().text = "Nu, mulțumesc";
        }else if(Application.systemLanguage == SystemLanguage.SerboCroatian)
        {
            agreement.GetComponent<Text>().text = "Pristankom potvrđujete da ste stariji od 16 godina i da želite personalizovano reklamno iskustvo. Saznajte više.";
            yes.GetComponent<Text>().text = "DA, SLAŽEM SE";
            no.GetComponent<Text>().text = "Ne hvala";
        }else if(Application.systemLanguage == SystemLanguage.Slovak)
        {
            agreement.GetComponent<Text>().text = "Svojím súhlasom potvrdzujete, že ste starší ako 16 rokov a chceli by ste funkciu personalizovaných reklám. Zistiť viac.";
            yes.GetComponent<Text>().text = "ÁNO, súhlasím";
            no.GetComponent<Text>().text = "Nie ďakujem";
        }else if(Application.systemLanguage == SystemLanguage.Slovenian)
        {
            agreement.GetComponent<Text>().text = "S tem, ko se strinjate, potrjujete, da ste starejši od 16 let in želite prilagojeno izkušnjo z oglasi. Preberite več.";
            yes.GetComponent<Text>().text = "DA, SOGLAŠAMO";
            no.GetComponent<Text>().text = "Ne, hvala";
        }else if(Application.systemLanguage == SystemLanguage.Swedish)
        {
            agreement.GetComponent<Text>().text = "Genom att godkänna bekräftar du att du är över 16 år gammal och att du vill ha en anpassad annonsupplevelse. Läs mer.";
            yes.GetComponent<Text>().text = "Ja, jag godkänner";
            no.GetComponent<Text>().text = "Nej tack";
        }else if(Application.systemLanguage == SystemLanguage.Hungarian)
        {
            agreement.GetComponent<Text>().text = "Egyetértésével igazolja, hogy 16 évesnél idősebb, és személyre szabott hirdetéseket szeretne kapni. Tudjon meg többet.";
            yes.GetComponent<Text>().text = "IGEN, MEGÁLLAPODT";
            no.GetComponent<Text>().text = "Nem, köszönöm";
        }else if(Application.systemLanguage == SystemLanguage.Polish)
        {
            agreement.GetComponent<Text>().text = "Wyrażając zgodę, użytkownik potwierdza, że ma ukończone 16 lat i chcę spersonalizowanego doświadczenia w zakresie reklam. Dowiedz się więcej.";
            yes.GetComponent<Text>().text = "TAK, ZGADZAM SIĘ";
            no.GetComponent<Text>().text = "Nie, dziękuję";
        }
    }
}
