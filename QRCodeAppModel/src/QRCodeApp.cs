/*
 * Wraps the ThoughtWorks QR code encoder behind string and integer settings and turns the text in
 * data into an image. Callers set the properties first, then call either CreateEncodeImage
 * overload. Each call builds a fresh QRCodeEncoder and maps the mode and error-correction strings
 * to its enums. It then encodes the data. Empty input returns null and leaves a message in
 * ErrorMessage. The overload with an out parameter also passes the work directory and hands back
 * the module matrix.
 */
using System;
using System.Drawing;
using ThoughtWorks.QRCode.Codec;
using ThoughtWorks.QRCode.Codec.Data;

namespace QRCodeAppModel
{
	public class QRCodeApp
	{
		/// <summary>
		/// Has no initializer, so it stays 0 until version is set; both overloads pass it to
		/// QRCodeVersion unchanged.
		/// </summary>
		private int			m_Version;
		/// <summary>
		/// Matched case-sensitively against "Byte", "AlphaNumeric" and "Numeric"; any other value
		/// skips the assignment and the encoder keeps its own mode.
		/// </summary>
		private string		m_encoding			= "Byte";
		private int			m_Size				= 4;						//画像サイズ倍率
		/// <summary>
		/// Likewise only "L", "M", "Q" or "H" change the encoder's error-correction level.
		/// </summary>
		private string		m_errorCorrect		= "M";
		private	string		m_Data				= "";
		/// <summary>
		/// Written only when the data check fails and never reset, so a later successful call still
		/// reports the old text; test the returned image for null instead.
		/// </summary>
		private string		m_Error				= "";
		private string		m_WorkDirectory		= "";
		// アプリケーションの実行パスで初期化
		public QRCodeApp()
		{
			// Captured once at construction; only the matrix overload forwards it to the encoder.
			this.m_WorkDirectory = System.Environment.CurrentDirectory;
		}
		//WorkDirectory
		public string WorkDirectory 
		{
			set { this.m_WorkDirectory = value; }
			get { return this.m_WorkDirectory; }
		}
		//EncodeMode
		public string encoding
		{
			set
			{
				this.m_encoding = value;
			}
			get
			{
				return this.m_encoding;
			}

		}
		//Size
		public int size
		{
			set
			{
				this.m_Size = value;
			}
			get
			{
				return this.m_Size;
			}
		}
		//Version
		public int version
		{
			set
			{
				this.m_Version = value;
			}
			get
			{
				return this.m_Version;
			}
		}
		//ErrorCorrect
		public string errorCorrect
		{
			set
			{
				this.m_errorCorrect = value;
			}
			get
			{
				return this.m_errorCorrect;
			}
		}
		//Data
		public string data
		{
			set
			{
				this.m_Data = value;
			}
			get
			{
				return this.m_Data;
			}
		}
		//ErrorMessage
		public string ErrorMessage
		{
			get
			{
				return this.m_Error;
			}
		}
		//Create_Encode_Image
		public Image CreateEncodeImage()
		{
			//Data 判定
			if(this.m_Data.Trim() == String.Empty)
			{
				// Trim makes whitespace-only data such as "   " fail too, while null data set
				// through the property throws at Trim before reaching here.
				this.m_Error = "Data must not be empty.";
				return null;
			}


			// Unlike the matrix overload, this path passes no work directory to the encoder.
			QRCodeEncoder qrCodeEncoder = new QRCodeEncoder();
			
			//Encode Mode
			if(this.m_encoding == "Byte")
				qrCodeEncoder.QRCodeEncodeMode = QRCodeEncoder.ENCODE_MODE.BYTE;
			else if(this.m_encoding == "AlphaNumeric")
				qrCodeEncoder.QRCodeEncodeMode = QRCodeEncoder.ENCODE_MODE.ALPHA_NUMERIC;
			else if(this.m_encoding == "Numeric")
				qrCodeEncoder.QRCodeEncodeMode = QRCodeEncoder.ENCODE_MODE.NUMERIC;

			//Scale
			qrCodeEncoder.QRCodeScale = this.m_Size;
			//Version
			qrCodeEncoder.QRCodeVersion = this.m_Version;
			//ErrorCorrect
			if(this.m_errorCorrect == "L")
				qrCodeEncoder.QRCodeErrorCorrect = QRCodeEncoder.ERROR_CORRECTION.L;
			else if(this.m_errorCorrect == "M")
				qrCodeEncoder.QRCodeErrorCorrect = QRCodeEncoder.ERROR_CORRECTION.M;
			else if(this.m_errorCorrect == "Q")
				qrCodeEncoder.QRCodeErrorCorrect = QRCodeEncoder.ERROR_CORRECTION.Q;
			else if(this.m_errorCorrect == "H")
				qrCodeEncoder.QRCodeErrorCorrect = QRCodeEncoder.ERROR_CORRECTION.H;

			//Create
			return qrCodeEncoder.Encode(this.m_Data);

		}
		//Create_Encode_Image with 最終マトリックス
		public Image CreateEncodeImage(out bool[][] matrix)
		{
			//Data 判定
			if(this.m_Data.Trim() == String.Empty)
			{
				this.m_Error = "Data must not be empty.";
				// An out parameter must be assigned on every return path, so callers get a null
				// matrix on failure.
				matrix = null;
				return null;
			}

			QRCodeEncoder qrCodeEncoder = new QRCodeEncoder();
			// Must happen before Encode so the encoder reads from the configured directory.
			qrCodeEncoder.SetWorkDirectory(this.m_WorkDirectory);
			
			//Encode Mode
			if(this.m_encoding == "Byte")
				qrCodeEncoder.QRCodeEncodeMode = QRCodeEncoder.ENCODE_MODE.BYTE;
			else if(this.m_encoding == "AlphaNumeric")
				qrCodeEncoder.QRCodeEncodeMode = QRCodeEncoder.ENCODE_MODE.ALPHA_NUMERIC;
			else if(this.m_encoding == "Numeric")
				qrCodeEncoder.QRCodeEncodeMode = QRCodeEncoder.ENCODE_MODE.NUMERIC;

			//Scale
			qrCodeEncoder.QRCodeScale = this.m_Size;
			//Version
			qrCodeEncoder.QRCodeVersion = this.m_Version;
			//ErrorCorrect
			if(this.m_errorCorrect == "L")
				qrCodeEncoder.QRCodeErrorCorrect = QRCodeEncoder.ERROR_CORRECTION.L;
			else if(this.m_errorCorrect == "M")
				qrCodeEncoder.QRCodeErrorCorrect = QRCodeEncoder.ERROR_CORRECTION.M;
			else if(this.m_errorCorrect == "Q")
				qrCodeEncoder.QRCodeErrorCorrect = QRCodeEncoder.ERROR_CORRECTION.Q;
			else if(this.m_errorCorrect == "H")
				qrCodeEncoder.QRCodeErrorCorrect = QRCodeEncoder.ERROR_CORRECTION.H;

			//Create
			return qrCodeEncoder.Encode(this.m_Data,out matrix);

		}
	}
	//End class
}
//End namespace
