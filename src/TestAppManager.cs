/*
 * Test app manager that opens the configured child page or closes the current page through calls
 * to the base class.
 */
using UnityEngine;
using WELVAZA;

public class TestAppManager : BasePhoneAppManager
{
    public PhoneAppPage ChildPage;
    public GameEvent ClosePageEvent;
    public void OpenNewChildPage()
    {
        OpenPage(ChildPage);
    }

    public void Back()
    {
        CloseCurrentAppPage();
    }
}
