import requests
from conftest import URL, add_hotel


def test_home_page_answers_with_the_layout():
    page = requests.get(URL + "/").text
    assert "Welcome to BELSANIA" in page
    assert 'class="current" href="/">Home</a>' in page and 'href="/Home/Login"' in page


def test_hotel_list_and_search_by_city():
    add_hotel("Alpha Inn", "Gomel")
    add_hotel("Beta Lodge", "Vitebsk")
    page = requests.get(URL + "/Hotel/Hotels").text
    assert "Alpha Inn" in page and "Beta Lodge" in page
    page = requests.get(URL + "/Hotel/Hotels", params={"search": "Gomel"}).text
    assert "Alpha Inn" in page and "Beta Lodge" not in page
