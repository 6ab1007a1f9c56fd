/*
 * Supplies the Spanish text for the data-policy screens. The constructor fills the inherited
 * phrase map, and Language reports SupportedLanguage.ES, so the factory switch and the translator
 * agree on the language it serves. The key set matches CH, DE and EN. ShowMyData_EmailMessage and
 * Confirmation_CodeMessage are listed last, and the Error and Connection_Error entries put Body
 * before Title, but lookups go by key, so listing order has no effect. NeedsCustomFont is not
 * overridden and stays at the base value of false.
 */
using System.Collections.Generic;

namespace BrataRen.Framework.Services.DataPolicy.Localization {
	// Spanish
	public class ES : Translator {
        /// <summary>
        /// Each ES instance gets its own dictionary in the protected field from Translator. Edits
        /// made through PhraseMap on one instance therefore do not show in another instance or in a
        /// later CreateTranslator result.
        /// </summary>
        public ES() {
			// The collection initializer calls Add per pair, so a duplicated Phrase key throws
			// ArgumentException when ES is constructed. Values may repeat, and Aceptar under
			// Consent_Accept and ACEPTAR under Consent_Ok, DeletedData_Ok and Success_Ok are
			// separate strings under separate keys. Notice_BodyForExistingPlayers takes {0} and
			// {1}: formatted with string.Format(text, "A", "B"), it starts "A ahora forma parte de
			// la familia de juegos de B" and names B after both links. Confirmation_Body is three
			// + joined constants, and its "\n\n" puts a blank line before the sentence about
			// requesting a new code.
			phraseMap = new Dictionary<string, string>() {
				{ Phrase.Notice_Title, "Aviso" },
				{ Phrase.Notice_BodyForNewPlayers, "<color=#91959D>Al pulsar ACEPTAR confirma que está de acuerdo con <color=#1078FC><b><link=\"tosLink\"> las condiciones del servicio </link></b></color>de {0} y reconoce la aplicación de <color=#1078FC><b><link=\"privacyPolicyLink\"> la política de privacidad </link></b></color> de {0}.</color>"},
				{ Phrase.Notice_BodyForExistingPlayers, "<color=#91959D>{0} ahora forma parte de la familia de juegos de {1}. Al pulsar ACEPTAR confirma que está de acuerdo con <color=#1078FC><b><link=\"tosLink\"> las condiciones del servicio </link></b></color>de {1} y reconoce la aplicación de <color=#1078FC><b><link=\"privacyPolicyLink\"> la política de privacidad</link></b></color> de {1}.</color>" },
				{ Phrase.Notice_Accept, "Aceptar" },
				{ Phrase.Consent_Title, "Aviso de consentimiento" },
				{ Phrase.Consent_Body, "<color=#91959D> La protección de tu información y el respeto de tu privacidad es de suma importancia para nosotros. Nos gustaría tener tu consentimiento para mostrarte publicidad personalizada en este juego. Usamos la publicidad como un medio que nos ayuda a ofrecer una experiencia de juego gratuita. Además, los anuncios personalizados serán acordes a tus intereses.\n" +
										"Haz clic en \"Aceptar\" para confirmar que tienes más de 16 años y que te gustaría recibir publicidad personalizada de {0} y de nuestros socios publicitarios. Si haces clic en \"Rechazar\", seguirás viendo anuncios, pero no serán personalizados, salvo cuando se trate de anuncios de nuestros socios publicitarios que ya hayan recibido tu consentimiento en otras aplicaciones o páginas web. Para leer más información, haz clic <color=#1078FC><b><link=\"legalAds\"> aquí </link></b></color>.</color>"},
				{ Phrase.Consent_Accept, "Aceptar"},
				{ Phrase.Consent_Deny, "Rechazar"},
				{ Phrase.Consent_Ok, "ACEPTAR"},
				{ Phrase.Consent_On, "Sí"},
				{ Phrase.Consent_Off, "Cancelar"},
				{ Phrase.ShowMyData_Title, "Mostrar mis datos"},
				{ Phrase.ShowMyData_Body, "<color=#91959D>Introduce tu dirección de correo electrónico a continuación para ver tus datos. Te enviaremos un código para verificar que tu correo electrónico es correcto.</color>"},
				{ Phrase.ShowMyData_EmailTitle, "Correo electrónico"},
				{ Phrase.ShowMyData_EnterCode, "Introducir código"},
				{ Phrase.ShowMyData_Submit, "Enviar"},
				{ Phrase.PrivacySettings_TermsOfService, "Condiciones del servicio"},
				{Phrase.PrivacySettings_PrivacySettings, "Política de privacidad"},
				{Phrase.PrivacySettings_ChangeConsentStatus, "Cambiar estado del consentimiento"},
				{Phrase.PrivacySettings_DeleteMyData, "Borrar mis datos"},
				{Phrase.PrivacySettings_ShowMyData, "Mostrar mis datos"},
				{ Phrase.DeleteMyData_Title, "Borrar mis datos"},
				{ Phrase.DeleteMyData_Body, "<color=#91959D>Si borras tus datos, perderás todo el progreso y no podrás continuar con tu partida actual.</color>"},
				{ Phrase.DeleteMyData_ConfirmationBody, "¿Seguro que quieres borrar tus datos?"},
				{ Phrase.DeleteMyData_Yes, "Sí"},
				{ Phrase.DeleteMyData_Cancel, "Cancelar"},
				{Phrase.DeleteMyDataConfirmation_Title, "La eliminación de tus datos es irreversible."},
				{Phrase.DeleteMyDataConfirmation_Body, "<color=#91959D>Perderás todo tu progreso y el juego se reiniciará.</color>"},
				{Phrase.DeleteMyDataConfirmation_ConfirmationBody, "<b>¿Quieres continuar?</b>"},
				{Phrase.DeleteMyDataConfirmation_Yes, "Sí"},
				{Phrase.DeleteMyDataConfirmation_Cancel, "Cancelar"},
				{Phrase.DeletedData_Title, "¡Lamentamos que te vayas!"},
				{ Phrase.DeletedData_Body, "<color=#91959D>Hemos puesto tu solicitud de eliminación de datos a la cola.\n\n" +
										   "Si quieres volver a jugar, vuelve a iniciar la aplicación.</color>"},
				{Phrase.DeletedData_Ok, "ACEPTAR"},
				{Phrase.Success_Title, "éxito"},
				{Phrase.Success_Body, "<color=#91959D>Se ha verificado el correo electrónico. Pronto te enviaremos una copia de tus datos al correo electrónico.</color>"},
				{Phrase.Success_Ok, "ACEPTAR"},
				{Phrase.Confirmation_Title, "Confirmación"},
				{Phrase.Confirmation_Body, "<color=#91959D>Introduzca el código de verificación que ha recibido en el campo a continuación para recibir sus datos. " +
										   "Esto puede tardar un tiempo; asegúrese de revisar su carpeta de correo no deseado si no lo recibe." +
										   "\n\nSi aún no ha recibido un código, toque Solicitar nuevo código y se enviará uno nuevo al correo electrónico proporcionado.</color>"},
				{Phrase.Confirmation_Code, "Código"},
				{Phrase.Confirmation_RequestNewCode, "Solicitar código nuevo"},
				{ Phrase.Confirmation_Submit, "Enviar"},
				{ Phrase.Error_Body, "La acción que intentas llevar a cabo requiere una conexión a Internet activa. Comprueba tu conexión y vuelve a intentarlo." },
				{ Phrase.Error_Title, "Error de conexión"},
				{ Phrase.Error_Ok, "ACEPTAR"},
				{ Phrase.Connection_Error_Body, "La acción que intentas llevar a cabo requiere una conexión a Internet activa. Comprueba tu conexión y vuelve a intentarlo." },
				{ Phrase.Connection_Error_Title, "Error de conexión"},
				{ Phrase.Connection_Error_Ok, "ACEPTAR"},
				{ Phrase.ShowMyData_EmailMessage, "Introduce un correo electrónico válido."},
				{ Phrase.Confirmation_CodeMessage, "Introduce un código válido."}
			};
        }
		/// <summary>
		/// Pairs with the ES case in CreateTranslator, so a translator built for ES reports ES
		/// back.
		/// </summary>
		public override SupportedLanguage Language => SupportedLanguage.ES;

	}
}
