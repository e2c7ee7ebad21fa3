namespace Ever {
    /// <summary>
    ///   Classe di ricerca delle risorse fortemente tipizzate e così via.
    /// </summary>
    // Questa classe è stata generata automaticamente dalla classe StronglyTypedResourceBuilder.
    // tramite uno strumento quale ResGen o Visual Studio.
    // Per aggiungere o rimuovere un membro, modificare il file con estensione ResX ed eseguire nuovamente ResGen
    // con l'opzione /str oppure ricompilare il progetto VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class locale_ {
        
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal locale_() {
        }
        
        /// <summary>
        ///   Restituisce l'istanza di ResourceManager nella cache utilizzata da questa classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Ever.locale_", typeof(locale_).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Esegue l'override della proprietà CurrentUICulture del thread corrente per tutte le
        ///   ricerche di risorse eseguite utilizzando questa classe di ricerca di risorse fortemente tipizzata.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Seleziona un nodo della struttura per l&apos;inserimento di una cerniera interna.
        /// </summary>
        public static string AddIntHingeSlctdNode {
            get {
                return ResourceManager.GetString("AddIntHingeSlctdNode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Seleziona un nodo per l&apos;inserimento di un incastro interno.
        /// </summary>
        public static string AddIntJointSlctdNode {
            get {
                return ResourceManager.GetString("AddIntJointSlctdNode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Aggiungi...
        /// </summary>
        public static string AddLoadToBeams {
            get {
                return ResourceManager.GetString("AddLoadToBeams", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Area.
        /// </summary>
        public static string Area {
            get {
                return ResourceManager.GetString("Area", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Assegna alle aste.
        /// </summary>
        public static string AssignToAll {
            get {
                return ResourceManager.GetString("AssignToAll", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Assegna agli oggetti selezionati.
        /// </summary>
        public static string AssignToSelectedBeams {
            get {
                return ResourceManager.GetString("AssignToSelectedBeams", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Carichi associati.
        /// </summary>
        public static string AssociatedLoads {
            get {
                return ResourceManager.GetString("AssociatedLoads", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Trazione/Compressione.
        /// </summary>
        public static string AxialDiag {
            get {
                return ResourceManager.GetString("AxialDiag", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Asta.
        /// </summary>
        public static string Beam {
            get {
                return ResourceManager.GetString("Beam", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Cerniere su entrambi gli estremi.
        /// </summary>
        public static string BothHinge {
            get {
                return ResourceManager.GetString("BothHinge", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Calcestruzzo.
        /// </summary>
        public static string Concrete {
            get {
                return ResourceManager.GetString("Concrete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Rimuovi il carico separato.
        /// </summary>
        public static string DeleteLoad {
            get {
                return ResourceManager.GetString("DeleteLoad", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Rimuovi la sezione dall&apos;elenco.
        /// </summary>
        public static string DeleteSection {
            get {
                return ResourceManager.GetString("DeleteSection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Rimuovi gli oggetti selezionati.
        /// </summary>
        public static string DeleteSelectedBeams {
            get {
                return ResourceManager.GetString("DeleteSelectedBeams", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Rimuovi materiale selezionato.
        /// </summary>
        public static string DeleteSelectedMaterial {
            get {
                return ResourceManager.GetString("DeleteSelectedMaterial", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Rimuovi i carichi separatamente.
        /// </summary>
        public static string DissociateLoad {
            get {
                return ResourceManager.GetString("DissociateLoad", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Mostra deformata.
        /// </summary>
        public static string ElasticDeformation {
            get {
                return ResourceManager.GetString("ElasticDeformation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Modulo di Young.
        /// </summary>
        public static string ElasticModulus {
            get {
                return ResourceManager.GetString("ElasticModulus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Cerniera al termine.
        /// </summary>
        public static string EndHinge {
            get {
                return ResourceManager.GetString("EndHinge", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Non ci sono aste condivise fra le precedenti, quindi non si può salvare la selezione.
        /// </summary>
        public static string ErrNoBeams {
            get {
                return ResourceManager.GetString("ErrNoBeams", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Non puoi modificare il materiale perchè ne possiedi uno standard
        ///con dimensioni uguali. Cambia prima il nome del materiale e inserisci nuovi valori.
        ///Non puoi modificare la sezione perchè ne possiedi una standard con dimensioni uguali.
        ///Cambia prima il nome della sezione e inserisci nuovi valori..
        /// </summary>
        public static string ErrNoMatSec {
            get {
                return ResourceManager.GetString("ErrNoMatSec", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Eccezione :(.
        /// </summary>
        public static string Error {
            get {
                return ResourceManager.GetString("Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Errore. Impossibile procedere nella lettura del file..
        /// </summary>
        public static string ErrReadFile {
            get {
                return ResourceManager.GetString("ErrReadFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Cerniera esterna.
        /// </summary>
        public static string ExtHinge {
            get {
                return ResourceManager.GetString("ExtHinge", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Incastro esterno.
        /// </summary>
        public static string ExtJoint {
            get {
                return ResourceManager.GetString("ExtJoint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a File.
        /// </summary>
        public static string File {
            get {
                return ResourceManager.GetString("File", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Globale.
        /// </summary>
        public static string Global {
            get {
                return ResourceManager.GetString("Global", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Aggancio alla griglia.
        /// </summary>
        public static string GridSnap {
            get {
                return ResourceManager.GetString("GridSnap", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a ?.
        /// </summary>
        public static string Help {
            get {
                return ResourceManager.GetString("Help", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Cerniera.
        /// </summary>
        public static string Hinge {
            get {
                return ResourceManager.GetString("Hinge", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Momento d&apos;inerzia.
        /// </summary>
        public static string InertiaMoment {
            get {
                return ResourceManager.GetString("InertiaMoment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Cerniera interna.
        /// </summary>
        public static string IntHinge {
            get {
                return ResourceManager.GetString("IntHinge", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Incastro interno.
        /// </summary>
        public static string IntJoint {
            get {
                return ResourceManager.GetString("IntJoint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Incastro.
        /// </summary>
        public static string Joint {
            get {
                return ResourceManager.GetString("Joint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Lunghezza.
        /// </summary>
        public static string Length {
            get {
                return ResourceManager.GetString("Length", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Carico sulle aste.
        /// </summary>
        public static string LoadHeader {
            get {
                return ResourceManager.GetString("LoadHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a I carichi sono espressi in kiloNewton [kN].
        /// </summary>
        public static string LoadTip {
            get {
                return ResourceManager.GetString("LoadTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Locale.
        /// </summary>
        public static string Local {
            get {
                return ResourceManager.GetString("Local", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Materiale.
        /// </summary>
        public static string Material {
            get {
                return ResourceManager.GetString("Material", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Scegli il materiale da assegnare alle aste.
        /// </summary>
        public static string MaterialHeader {
            get {
                return ResourceManager.GetString("MaterialHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Flessione.
        /// </summary>
        public static string MomentDiag {
            get {
                return ResourceManager.GetString("MomentDiag", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Nuova asta.
        /// </summary>
        public static string NewBeam {
            get {
                return ResourceManager.GetString("NewBeam", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Nuovo carico.
        /// </summary>
        public static string NewLoad {
            get {
                return ResourceManager.GetString("NewLoad", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Nuovo materiale.
        /// </summary>
        public static string NewMaterial {
            get {
                return ResourceManager.GetString("NewMaterial", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Nuova sezione.
        /// </summary>
        public static string NewSection {
            get {
                return ResourceManager.GetString("NewSection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Nuova struttura.
        /// </summary>
        public static string NewStructure {
            get {
                return ResourceManager.GetString("NewStructure", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Carichi nodali.
        /// </summary>
        public static string NodalLoads {
            get {
                return ResourceManager.GetString("NodalLoads", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Carichi nodali sulla struttura.
        /// </summary>
        public static string NodalLoadsHeader {
            get {
                return ResourceManager.GetString("NodalLoadsHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a I i carichi nodali sono espressi in kiloNewton [kN] per i carichi concentrati e kiloNewton * metro [kN*m] per i momenti..
        /// </summary>
        public static string NodalLoadTip {
            get {
                return ResourceManager.GetString("NodalLoadTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Nodo.
        /// </summary>
        public static string Node {
            get {
                return ResourceManager.GetString("Node", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Nessuna cerniera.
        /// </summary>
        public static string NoHinges {
            get {
                return ResourceManager.GetString("NoHinges", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Apri...
        /// </summary>
        public static string Open {
            get {
                return ResourceManager.GetString("Open", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Apri struttura.
        /// </summary>
        public static string OpenStructure {
            get {
                return ResourceManager.GetString("OpenStructure", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Opzioni.
        /// </summary>
        public static string Options {
            get {
                return ResourceManager.GetString("Options", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Ricorda: i carichi sui pannelli sono espressi in [kN/m^2], mentre i valori di sx, dx, su, giù e centrale rappresentano i carichi agenti su tali lati..
        /// </summary>
        public static string PanelMatTip {
            get {
                return ResourceManager.GetString("PanelMatTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Esportazione PNG.
        /// </summary>
        public static string PngExport {
            get {
                return ResourceManager.GetString("PngExport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Immagine PNG.
        /// </summary>
        public static string PngImage {
            get {
                return ResourceManager.GetString("PngImage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Salvare la struttura prima di uscire dal programma?.
        /// </summary>
        public static string QuestionSaving {
            get {
                return ResourceManager.GetString("QuestionSaving", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Rimuovi appoggi esterni.
        /// </summary>
        public static string RemoveRestraints {
            get {
                return ResourceManager.GetString("RemoveRestraints", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Appoggio.
        /// </summary>
        public static string Restraint {
            get {
                return ResourceManager.GetString("Restraint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Analizza.
        /// </summary>
        public static string RunAnalysis {
            get {
                return ResourceManager.GetString("RunAnalysis", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Salva con nome....
        /// </summary>
        public static string Save {
            get {
                return ResourceManager.GetString("Save", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Salva struttura.
        /// </summary>
        public static string SaveStructure {
            get {
                return ResourceManager.GetString("SaveStructure", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Salvataggio della struttura in corso....
        /// </summary>
        public static string SavingStructure {
            get {
                return ResourceManager.GetString("SavingStructure", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Sezione.
        /// </summary>
        public static string Section {
            get {
                return ResourceManager.GetString("Section", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Scegli la sezione da assegnare alle aste.
        /// </summary>
        public static string SectionHeader {
            get {
                return ResourceManager.GetString("SectionHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a I valori delle sezioni sono espressi in centimetri [cm] e [cm^2]..
        /// </summary>
        public static string SectionTip {
            get {
                return ResourceManager.GetString("SectionTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Seleziona aste....
        /// </summary>
        public static string SelectBeam {
            get {
                return ResourceManager.GetString("SelectBeam", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Seleziona carichi....
        /// </summary>
        public static string SelectLoad {
            get {
                return ResourceManager.GetString("SelectLoad", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Taglio.
        /// </summary>
        public static string ShearDiag {
            get {
                return ResourceManager.GetString("ShearDiag", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Smart Guide.
        /// </summary>
        public static string SmartGuide {
            get {
                return ResourceManager.GetString("SmartGuide", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Risoluzione avvenuta con successo!.
        /// </summary>
        public static string SolvingOk {
            get {
                return ResourceManager.GetString("SolvingOk", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Cerniera all&apos;inizio.
        /// </summary>
        public static string StartHinge {
            get {
                return ResourceManager.GetString("StartHinge", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Acciaio.
        /// </summary>
        public static string Steel {
            get {
                return ResourceManager.GetString("Steel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Attenzione. E&apos; necessario aggiungere un minimo di quattro restrizioni alla struttura..
        /// </summary>
        public static string WarningLabile {
            get {
                return ResourceManager.GetString("WarningLabile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Attenzione, si rischia di perdere il lavoro se non si salva. Salvare la struttura?.
        /// </summary>
        public static string WarningNoSave {
            get {
                return ResourceManager.GetString("WarningNoSave", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Coordinata X.
        /// </summary>
        public static string XCoor {
            get {
                return ResourceManager.GetString("XCoor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Appoggio mobile lungo X.
        /// </summary>
        public static string XRoller {
            get {
                return ResourceManager.GetString("XRoller", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Coordinata Y.
        /// </summary>
        public static string YCoor {
            get {
                return ResourceManager.GetString("YCoor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Appoggio mobile lungo Y.
        /// </summary>
        public static string YRoller {
            get {
                return ResourceManager.GetString("YRoller", resourceCulture);
            }
        }
    }
}
