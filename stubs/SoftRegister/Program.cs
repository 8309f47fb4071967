// A plain stand-in for the Web LockSmith server (softregister.asmx), which is outside the project and
// can't be reached here. It serves the two operations that WlsVerify calls, from a text file of
// "question|answer" lines whose line numbers are the QuestionIDs; the file is read on every call.
// It stands in for the identity check only: it neither writes nor checks an activation response.
// Start: dotnet run --project stubs/SoftRegister -- QUESTIONS_FILE   (listens on 127.0.0.1:8080)
using System.ServiceModel;
using System.Xml.Serialization;
using SoapCore;

var builder = WebApplication.CreateBuilder();
builder.WebHost.UseUrls("http://127.0.0.1:8080");
builder.Services.AddSingleton(new SoftRegister(args.Length > 0 ? args[0] : "questions.txt"));
var app = builder.Build();
((IApplicationBuilder)app).UseSoapEndpoint<SoftRegister>("/wsregister/softregister.asmx",
    new SoapEncoderOptions(), SoapSerializer.XmlSerializer);
app.Run();

[XmlType(Namespace = "http://tempuri.org/")]
public class Question_Info
{
    public int QuestionID { get; set; }
    public string QuestionContent { get; set; } = "";
}

[XmlType(Namespace = "http://tempuri.org/")]
public enum WebLocksmithStatus { Successful, OtherException }

[ServiceContract(Namespace = "http://tempuri.org/")]
public class SoftRegister(string questionsFile)
{
    string[][] Read() => File.ReadAllLines(questionsFile).Select(l => l.Split('|', 2)).ToArray();

    [OperationContract]
    public Question_Info[] WebLocksmith(string LicenseResponse, out WebLocksmithStatus status)
    {
        status = WebLocksmithStatus.Successful;
        return Read().Select((q, i) => new Question_Info { QuestionID = i + 1, QuestionContent = q[0] }).ToArray();
    }

    [OperationContract]
    public bool CheckAnswer(string LicenseResponse, int QuestionID, string Answer, out WebLocksmithStatus status)
    {
        string[][] questions = Read();
        if (QuestionID < 1 || QuestionID > questions.Length)
        {
            status = WebLocksmithStatus.OtherException;
            return false;
        }
        status = WebLocksmithStatus.Successful;
        string[] line = questions[QuestionID - 1];
        return line.Length > 1 && line[1] == Answer;
    }
}
