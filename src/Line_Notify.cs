/*
 * Sends text and picture messages to LINE Notify for one of two groups, picked by the letter "A"
 * or "B" and mapped to a bearer token held in a static field. LineNotify posts a URL-encoded form
 * synchronously through HttpWebRequest. SendImageToGroup posts a multipart form carrying a picture
 * from pathPicture, then moves that picture into destinationPath. Both methods read the same
 * static token, path and endpoint fields, so changing one of them affects every later call.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;


namespace RedmineLineNotify
{
    public class Line_Notify
    {

        public static string token_GropA = "YOUR_LINE_NOTIFY_TOKEN_A";

        public static string token_GropB = "YOUR_LINE_NOTIFY_TOKEN_B";

        public static string pathPicture = @"C:\PlantData\Camera Data PLC LINE NOTIFY\Master_Log\"; // On Server

        public static string destinationPath = @"C:\PlantData\Camera Data PLC LINE NOTIFY\Picture_Log\"; // รูปเก็บหลังส่ง

        public static string urlNotify = "https://notify-api.line.me/api/notify";

        HttpClient httpClient;
        public void LineNotify(string Gruop, string message)
        {
            try
            {

                // A group other than "A" or "B" leaves this empty, so the header is sent as
                // "Bearer " with no token.
                string targetGr = "";

                if (Gruop == "A")
                {
                    targetGr = token_GropA;
                }
                if (Gruop == "B")
                {
                    targetGr = token_GropB;
                }

                HttpWebRequest WebRequest = (HttpWebRequest)System.Net.WebRequest.Create(urlNotify);
                // Percent-encoding keeps characters such as & or = from splitting the form field,
                // e.g. "a&b" is sent as "a%26b"; a null message goes out as an empty one.
                string postData = string.Format("message={0}", Uri.EscapeDataString(message ?? ""));
                byte[] Data = Encoding.UTF8.GetBytes(postData);
                WebRequest.Method = "POST";
                WebRequest.ContentType = "application/x-www-form-urlencoded";
                // ContentLength has to be set before GetRequestStream is called.
                WebRequest.ContentLength = Data.Length;
                WebRequest.Headers.Add("Authorization", "Bearer " + targetGr);
                using (Stream stream = WebRequest.GetRequestStream())
                {
                    stream.Write(Data, 0, Data.Length);
                }
                // GetResponse throws a WebException on a non-success status, which ends in the
                // catch below.
                using (HttpWebResponse resp = (HttpWebResponse)WebRequest.GetResponse())
                using (var reader = new StreamReader(resp.GetResponseStream()))
                {
                    var result = reader.ReadToEnd();
                }
            }
            catch (Exception ex)
            {
                // Errors are only printed, so the caller gets no sign that a message failed.
                Console.WriteLine(ex.ToString());
            }
        }

        //สำหรับการอัพรูป Onserver
        public async Task SendImageToGroup(string Gruop, string type, string pictureName)
        {

            try
            {
                string tokenGroup = "";
                string imagePath = "";
                string message = "";
                string groupId = "";

                //ถ้าชื่อรูปไม่ว่าง

                if (pictureName != String.Empty)
                {
                    // An empty picture name skips the whole send and move.
                    if (Gruop == "A")
                    {
                        tokenGroup = token_GropA;

                        message = "PIC_Machine001";

                        // pathPicture ends in a backslash, so "img1.jpg" becomes
                        // ...\Master_Log\img1.jpg.
                        imagePath = pathPicture + pictureName;

                        groupId = "Group_A";
                    }
                    if (Gruop == "B")
                    {
                        message = "PIC_Machine002";

                        tokenGroup = token_GropB;

                        imagePath = pathPicture + pictureName;

                        groupId = "Group_B";
                    }

                    HttpClient Client = new HttpClient();
                    Client.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("multipart/form-data"));
                    Client.DefaultRequestHeaders.Add("Authorization", "Bearer " + tokenGroup);

                    var fstream = File.OpenRead(imagePath);

                    MultipartFormDataContent formdata = new MultipartFormDataContent();
                    formdata.Headers.ContentType.MediaType = "multipart/form-data";
                    // The full local path is given as the file name of the "imageFile" part.
                    formdata.Add(new StreamContent(fstream), "imageFile", imagePath);
                    formdata.Add(new StringContent(message), "message");

                    HttpResponseMessage response = new HttpResponseMessage();
                    string responsemsg = "";

                    try
                    {
                        response = await Client.PostAsync(urlNotify, formdata);
                        // A non-2xx status becomes an HttpRequestException here, which the catch
                        // records and rethrows.
                        response.EnsureSuccessStatusCode();
                        // responsemsg gathers status, headers and body as readable text.
                        responsemsg += "status :\n";
                        responsemsg += response.StatusCode.ToString() + "\n";
                        responsemsg += "\nheader :\n";

                        foreach (var header in response.Headers)
                        {
                            responsemsg += header.Key.ToString() + ": " + string.Join(",", header.Value) + "\n";
                        }

                        responsemsg += "\ncontent :\n";
                        responsemsg += response.Content.ReadAsStringAsync().Result;
                    }
                    catch (Exception ex)
                    {
                        responsemsg += ex.ToString();
                        throw;
                    }
                    finally
                    {
                        // These disposals run whether the post succeeded or threw.
                        Client.Dispose();
                        formdata.Dispose();
                        response.Dispose();
                    }

                    fstream.Dispose();

                    // destinationPath also ends in a backslash, so the archived copy keeps the
                    // same file name.
                    string moveTo = destinationPath + pictureName;
                    if (File.Exists(moveTo) && File.Exists(imagePath))
                    {
                        // File.Move throws if the target exists, so an older copy is deleted
                        // first, but only while the source picture is still there to replace it.
                        File.Delete(moveTo);
                    }
                    // A failed post throws past this move into the outer catch, so the picture is
                    // archived only once it was sent and otherwise stays in pathPicture.
                    File.Move(imagePath, moveTo);
                }

            }
            catch (Exception ex)
            {
                // Only the message is printed and the task completes normally, so an awaiting
                // caller sees no exception.
                Console.WriteLine(ex.Message);
            }


        }
    }
}
