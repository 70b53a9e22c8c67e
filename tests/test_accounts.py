import requests
from conftest import NO_PICTURE, SITE, URL, add_user, db, login

FORM = {"firstName": "Nina", "lastName": "Brown", "username": "nina", "email": "nina@mail.test", "password": "secret",
        "secQ": "City?", "secA": "Oslo", "age": "25"}


def test_sign_up_stores_the_user_and_the_picture():
    r = requests.post(URL + "/Home/SignUp", data=FORM, files={"picture": ("nina.jpg", b"jpeg")}, allow_redirects=False)
    assert r.headers["Location"] == "/Home/Login"
    assert db("SELECT firstName, status, type, profilePic FROM Users WHERE username = 'nina'") == [("Nina", "Active", "User", "nina.jpg")]
    assert open(SITE + "/Content/SiteImages/nina.jpg", "rb").read() == b"jpeg"


def test_sign_up_with_an_empty_first_name_is_refused():
    r = requests.post(URL + "/Home/SignUp", data=dict(FORM, firstName="", username="nobody"), files=NO_PICTURE)
    assert "Please Enter the First Name" in r.text
    assert db("SELECT * FROM Users WHERE username = 'nobody'") == []


def test_log_in_as_user_admin_blocked_user_and_with_a_wrong_password():
    add_user("lena")
    add_user("boris", status="Block")
    add_user("root", type="Admin")
    session = login("lena")
    assert session.response.headers["Location"] == "/"
    assert "Ann Lee" in session.get(URL + "/").text
    assert login("root").response.headers["Location"] == "/Admin"
    assert "User is Blocked" in login("boris").response.text
    assert "User DoesNot Exist" in login("lena", "wrong").response.text


def test_email_user_name_and_secret_answer_checks():
    add_user("mila")
    add_user("chief", type="Admin")

    def get(action, **params):
        return requests.get(URL + "/Home/" + action, params=params).json()
    assert get("checkEmail", email="mila@mail.test") is True
    assert get("checkEmail", email="none@mail.test") is False
    assert get("CheckUserName", UserName="mila") == "Pet?"
    assert get("CheckUserName", UserName="ghost") == "No"
    assert get("CheckUserName", UserName="chief") == "No"
    assert get("CheckSecretAnswer", UserName="mila", secretQ="Pet?", secretA="Rex") == "pw1"
    assert get("CheckSecretAnswer", UserName="mila", secretQ="Pet?", secretA="Max") == "No"
    assert get("CheckSecretAnswer", UserName="ghost", secretQ="Pet?", secretA="Rex") == "No"


def test_update_profile_changes_the_database_and_the_menu_of_its_owner_only():
    uid, other = add_user("olga"), add_user("pavel")
    session = login("olga")
    assert session.get(URL + "/Home/EditProfile/%d" % other, allow_redirects=False).headers["Location"] == "/"
    form = dict(FORM, Id=uid, username="olga", email="olga@mail.test", lastName="Smith", status="Active", type="User", profilePic="profile.jpg")
    requests.post(URL + "/Home/UpdateProfile", data=form, files=NO_PICTURE)
    assert db("SELECT lastName FROM Users WHERE Id = ?", uid) == [("Lee",)]
    page = session.post(URL + "/Home/UpdateProfile", data=form, files=NO_PICTURE).text
    assert db("SELECT firstName, lastName, profilePic FROM Users WHERE Id = ?", uid) == [("Nina", "Smith", "profile.jpg")]
    assert "Nina Smith" in page


def test_log_out_ends_the_session():
    add_user("petr")
    session = login("petr")
    assert "Logout" in session.get(URL + "/").text
    session.get(URL + "/Home/Logout")
    assert "Logout" not in session.get(URL + "/").text
